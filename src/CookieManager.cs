/// <summary>
/// Creates one instance of each of five event objects when constructed and exposes them as
/// properties; ResourceEvent can be replaced from outside, while the other four are set only here.
/// </summary>
public class CookieManager : ManagerBase
{
	public AnimationVFXReceivedEvent AnimationVFXReceivedEvent { get; private set; }
	public DamageReceivedEvent DamageReceivedEvent { get; private set; }
	public StanceChangeEvent StanceChangeEvent { get; private set; }	
	public TargetSetEvent TargetSetEvent { get; private set; }
	public ResourceEvent ResourceEvent { get; set; }	
	
	public CookieManager()
	{
		AnimationVFXReceivedEvent = new AnimationVFXReceivedEvent();
		DamageReceivedEvent = new DamageReceivedEvent();
		StanceChangeEvent = new StanceChangeEvent();		
		TargetSetEvent = new TargetSetEvent();
		ResourceEvent = new ResourceEvent();
	}
}
