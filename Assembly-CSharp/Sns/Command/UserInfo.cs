/*
 * Carries a user's display name, the one field this type keeps.
 */
namespace Sns.Command
{
	public class UserInfo
	{
		public string Name;
	}
}
