/// <summary>
/// Builds a Protocol by category: HTTP gives an HTTPProtocol, and TCP or any other value gives a
/// TCPProtocol. The parameterless overload asks for TCP. Each call returns a new instance that
/// still needs Connect.
/// </summary>
public class ProtocolFactory
{
    public ProtocolFactory()
    {
    }

    public static Protocol CreateProtocol()
    {
        return CreateProtocol(ProtocolCategory.TCP);
    }

    public static Protocol CreateProtocol(ProtocolCategory protocolCategory)
    {
        Protocol lnProtocol = null;
        switch (protocolCategory)
        {
            case ProtocolCategory.HTTP:
                lnProtocol = new HTTPProtocol();
                break;
            case ProtocolCategory.TCP:
                lnProtocol = new TCPProtocol();
                break;
            default:
                lnProtocol = new TCPProtocol();
                break;
        }
        return lnProtocol;
    }
}
