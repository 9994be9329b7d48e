using System.Collections;

namespace Sns.Command
{
	/// <summary>
	/// Base of every sharing command: the shared context, the API path under the context's URL
	/// root, and whether the last Execute succeeded.
	/// </summary>
	public abstract class SnsCmd
	{
		public bool success = false;
		
		public SnsCmd(SnsContext context, string cmdApi)
		{
			Context = context;
			CmdApi = cmdApi;
		}
		
		protected SnsContext Context { get; private set; }
		
		protected string CmdApi { get; set; }
		
		public abstract void Cancel();
		
		/// <summary>
		/// Runs the command as a coroutine.
		/// </summary>
		public abstract IEnumerator Execute();
	}
}
