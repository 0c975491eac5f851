/*
 * Opens the user authentication page at the given navigation target.
 */
namespace Cydevex.JukeDoX.Auth;

/// <summary>
/// ユーザー認証ページを開く
/// </summary>
public interface IUserAuthDialog
{
    void ShowUserAuthDialog(string initialNavTarget);
}
