/*
 * Defines the callback through which every asynchronous operation here reports its result and the
 * caller's userState. It also defines a wait window with a main and a child progress bar. Callers
 * reset, set, advance or hide these bars, and each call either names a bar through WaitProgress or
 * uses the overload without one.
 */
namespace Nordator.Utilities
{
public delegate void OperationCompleteCallBack<T>(T results, object userState);


public enum WaitProgress
{
    Main,
    Child
}

public interface IWaitDisplay
{
    void Reset();
    void Show();
    void Close();
    void Hide();
    string InfoText { get; set; }
    bool ShowChildProgress { get; set; }
    void HideTitle();
    void ShowTitle(string titleText);
    void ResetProgress(WaitProgress pgb, int Max);
    void ResetProgress(int Max);
    void ResetProgress();
    void SetProgress(int val);
    void SetProgress(WaitProgress pgb, int val);
    void IncreaseProgress();
    void IncreaseProgress(WaitProgress pgb);
    void HideProgress();
    void HideProgress(WaitProgress pgb);
    bool TopMost { get; set; }
    bool Stop { get; set; }
    void Refresh();
}
}
