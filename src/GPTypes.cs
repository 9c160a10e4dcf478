/*
 * Declares three empty classes and one empty struct, none with members.
 */
namespace BelbeTia.CALTATO
{
    public class FindPlayersMatch
    {
    }

    public class ProfileInfo
    {
    }

    public class ProfileSearchMatch
    {
    }

    public struct _SendFileNative
    {
    }
}
