/*
 * Holds the texts of a two-button native dialog and the callbacks for each button, and passes all
 * of them to AndroidDialog.Create when init is called.
 */
using System.Collections.Generic;

public class NativeDialog {
    /// <summary>
    /// Add callbacks before calling init, because init is the call that hands these lists to
    /// AndroidDialog.
    /// </summary>
    public List<CallbackAfterDialog> yesButtonCallbacks = new List<CallbackAfterDialog>();
    public List<CallbackAfterDialog> noButtonCallbacks = new List<CallbackAfterDialog>();

    public delegate void CallbackAfterDialog();

    private string title;
    private string message;
    private string yesButton;
    private string noButton;

    public NativeDialog(string title, string message, string yesButtonText, string noButtonText) {
        this.title = title;
        this.message = message;
        yesButton = yesButtonText;
        noButton = noButtonText;
    }

    public void init() {
        AndroidDialog.Create(title, message, yesButton, noButton, yesButtonCallbacks, noButtonCallbacks);
    }
}
