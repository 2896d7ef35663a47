/*
 * Declares an empty internal class, ProfileInfo, with no members.
 */
namespace Profile_Setting
{
    class ProfileInfo
    {
    }
}
