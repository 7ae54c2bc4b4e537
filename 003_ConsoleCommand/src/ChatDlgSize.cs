/// <summary>
/// The chat window's size for one screen size: the screen it is for, the largest size level the
/// player may pick there and the size table it takes its heights from.
/// </summary>
public class ChatDlgSize
{
    public enum SizeMode
    {
        eSMALLSIZE = 0,
        eMEDIUMSIZE = 1,
        eLARGESIZE = 2,
    }

    public int m_nScreenWidth;
    public int m_nScreenHeight;
    public int ChatMaxSize;
    public SizeMode m_DlgSizeMode;

    public ChatDlgSize(int screenWidth, int screenHeight, int chatMaxSize, SizeMode dlgSizeMode)
    {
        m_nScreenWidth = screenWidth;
        m_nScreenHeight = screenHeight;
        ChatMaxSize = chatMaxSize;
        m_DlgSizeMode = dlgSizeMode;
    }
}
