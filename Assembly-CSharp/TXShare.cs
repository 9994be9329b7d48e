/*
 * Share component for the TX service: it supplies a TXFactory and the TXIcon sprite name.
 */
using Sns.TX;

public class TXShare : SnsShare
{
	public TXShare()
		:base(new TXFactory())
	{
		// do nothing
	}
	
	protected override string IconName()
	{
		return "TXIcon";			
	}
}
