namespace Sns.Command
{
	/// <summary>
	/// Signs in and leaves a token in the context.
	/// </summary>
	public abstract class AuthorizeCmd : SnsCmd
	{
		public AuthResultType result = AuthResultType.AuthUnknow;
		
		public AuthorizeCmd(SnsContext context, string cmdApi)
			:base(context, cmdApi)
		{
			// do nothing
		}
	}
}
