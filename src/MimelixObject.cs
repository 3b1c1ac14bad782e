using UnityEngine;

/// <summary>
/// Plain (non-Unity) object. Every instance registers itself with MimelixMain on construction,
/// which needs MimelixMain.Instance to exist first.
/// </summary>
public abstract class MimelixObject
{
	private bool enableElementUpdate = false;
	
	public MimelixObject()
	{
		MimelixMain.Instance.AddGameElement(this);
	}
		
	public void SetEnableElementUpdate()
	{
		enableElementUpdate = true;
	}
	public void SetDisableElementUpdate()
	{
		enableElementUpdate = false;
	}
	
	/// <summary>
	/// Called externally each frame. Update runs only after SetEnableElementUpdate, because
	/// updates start disabled.
	/// </summary>
	public void UpdateEvent()
	{
		if(enableElementUpdate==false)
			return;
		Update();
	}
		
	public abstract void Update();
	
		
}
