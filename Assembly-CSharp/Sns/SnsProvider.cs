/*
 * Binds one factory to the single context it creates at construction, then hands that same context
 * to every command the factory builds, so a token that authorization stores is seen by the
 * commands created later.
 */
using System;
using Sns.Command;

namespace Sns
{
	public class SnsProvider
	{
		private ISnsFactory factory = null;
		private SnsContext context = null;
		
		public SnsProvider(ISnsFactory f)
		{
			if (f == null) {
				throw new Exception("Factory can't be null.");
			}
			
			this.factory = f;
			this.context = this.factory.CreateContext();
		}
		
		public SnsContext Context
		{
			get { return context; }
		}
		
		public AuthorizeCmd CreateAuthorizeCmd()
		{
			return factory.CreateAuthorizeCmd(context);
		}
		
		public UserInfoCmd CreateUserInfoCmd()
		{
			return factory.CreateUserInfoCmd(context);								
		}
		
		public UploadCmd CreateUploadCmd()
		{
			return factory.CreateUploadCmd(context);							   
		}
		
		public UpdateCmd CreateUpdateCmd()
		{
			return factory.CreateUpdateCmd(context);
		}
	}
}
