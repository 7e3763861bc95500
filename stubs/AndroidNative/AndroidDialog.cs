// Stand-in for the native Android dialog plugin (a device service): Create prints the dialog and
// keeps it pending until the host answers it (Answer); its callbacks then run and
// onDialogPopupComplete is raised.
using System;
using System.Collections.Generic;

public class AndroidDialog
{
    public static event Action<MessageState> onDialogPopupComplete;

    private static AndroidDialog s_pending;
    private List<NativeDialog.CallbackAfterDialog> m_yes, m_no;

    public static AndroidDialog Create(string title, string message, string yes, string no,
        List<NativeDialog.CallbackAfterDialog> yesCallbacks, List<NativeDialog.CallbackAfterDialog> noCallbacks)
    {
        Console.WriteLine("[Dialog] " + title + ": " + message + " [" + yes + " / " + no + "]");
        s_pending = new AndroidDialog { m_yes = yesCallbacks, m_no = noCallbacks };
        return s_pending;
    }

    /// <summary>Presses a button of the pending dialog; false when none is pending.</summary>
    public static bool Answer(bool yes)
    {
        var dialog = s_pending;
        if (dialog == null) return false;
        s_pending = null;
        foreach (var callback in (yes ? dialog.m_yes : dialog.m_no).ToArray()) callback();
        onDialogPopupComplete?.Invoke(yes ? MessageState.YES : MessageState.NO);
        return true;
    }
}

public class AndroidRateUsPopUp
{
    public static event Action<MessageState> onRateUSPopupComplete;
}

public class AndroidMessage
{
    public static event Action<MessageState> onMessagePopupComplete;
}
