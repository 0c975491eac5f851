/*
 * Settings page groups, each carrying a Display name attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Cydevex.JukeDoX;

/// <summary>
/// 設定ページの分類
/// </summary>
public enum SettingViewGroup
{
    [Display(Name = "全般")] 全般,
    [Display(Name = "ユーザー認証")] ユーザー認証,
}
