// Stand-in for an open VoxelBusters native alert dialog (an outside service): it stays open until the host presses one of its buttons.
namespace VoxelBusters.NativePlugins.UI;

public class AlertDialog
{
    public AlertDialog(string title, string message, string[] buttons, NPUI.AlertDialogCompletion completion)
    {
        this.title = title;
        this.message = message;
        this.buttons = buttons ?? new string[0];
        this.completion = completion;
    }

    public readonly string title;
    public readonly string message;
    public readonly string[] buttons;
    public readonly NPUI.AlertDialogCompletion completion;

    internal NPUI owner;

    public override string ToString() => title + " — " + message + " [" + string.Join(", ", buttons) + "]";
}
