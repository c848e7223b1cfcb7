// The page server of the match kit: UIServer.main is UIServerNix.main.
public class UIServer : UIServerNix
{
}
