/// <summary>
/// Holds one GUI message, its type and its text, set once at construction.
/// </summary>
public class MessageItem {

    public GuiMessageType messageType;

    public string message;

    public MessageItem(GuiMessageType mt, string mes) {
        messageType = mt;
        message = mes;
    }
}
