/*
 * Shows the license agreement in a modal window and reports whether the user agreed.
 * ShowLicenseAgreement creates the window with the options monitor. When the RichTextBox loads,
 * its handler fills it from the RTF file named in the current options, and the two button handlers
 * set DialogResult, which ends the dialog and decides the return value.
 */
using System.IO;
using Microsoft.Extensions.Options;
using Cydevex.Extensions.Location;

namespace Cydevex.JukeDoX.EULA;

// ● LicenseAgreement
// 
// アプリケーション使用許諾契約へ同意動作を作る。
// ----------------------------------------------------------------------------------------
// ○ LicenseAgreement

/// <summary>
/// アプリケーション使用許諾契約へ同意動作。
/// </summary>
public partial class LicenseAgreement
{
    // ☆ 初期化
    /// <summary>
    /// 初期化。
    /// </summary>
    public LicenseAgreement()
    {
        InitializeComponent();
    }

    // ○ プロパティ
    public required IOptionsMonitor<LicenseAgreementOption> LicenseAgreementOption { get; init; }

    // ○ メソッド

    #region メソッド
    /// <summary>
    /// アプリケーション使用許諾契約を表示し、同意確認する。
    /// </summary>
    /// <returns>同意した場合は true。</returns>
    public static bool ShowLicenseAgreement(IOptionsMonitor<LicenseAgreementOption> optionsMonitor)
    {
        // The required options property must be set here, before the window loads, because the
        // Loaded handler reads the file path from it.
        var window = new LicenseAgreement()
        {
            LicenseAgreementOption = optionsMonitor,

        };
        // ShowDialog returns a nullable bool, and any result other than true, including null,
        // counts as not agreed.
        return window.ShowDialog() switch
        {
            true => true,
            _ => false
        };
    }

    #endregion

    // ○ イベントハンドラ
    private void Agree_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        DialogResult = true;
    }
    private void NotAgree_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        DialogResult = false;
    }

    private void FrameworkElement_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        System.Windows.Documents.FlowDocument LoadRtf()
        {
            System.Windows.Documents.FlowDocument flowDoc = new();

            var textRange = new System.Windows.Documents.TextRange(flowDoc.ContentStart, flowDoc.ContentEnd);

            // The path is read from CurrentValue at load time. The file is opened read-only and
            // shared for reading, and is disposed once Load has copied its RTF into the document.
            using var fileStream = new System.IO.FileStream(
                LicenseAgreementOption.CurrentValue.Eula.Path,
                System.IO.FileMode.Open,
                System.IO.FileAccess.Read,
                FileShare.Read);

            textRange.Load(fileStream, System.Windows.DataFormats.Rtf);

            return flowDoc;
        }

        // The handler fills the document only when it is attached to a RichTextBox; for any other
        // sender it does nothing.
        var control = sender as System.Windows.Controls.RichTextBox;
        if (control != null)
        {
            control.Document = LoadRtf();
        }
    }
}
