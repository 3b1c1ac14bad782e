/*
 * On DisableObject, shows the HUD crown panel, adds one to the crowns parameter, refreshes the
 * displayed value and hides this object.
 */
using UnityEngine;

public class CrownGeneric : MimelixMonoBehaviour
{

    public CrownGeneric()
    {
		
    }

    public void DisableObject()
    {
		
		GUIWrapper.Instance.CommandMenuHudPanelCrownShow.Execute();
        int count = GUIWrapper.Instance.ParameterCrowns.ValueAsInteger;
        GUIWrapper.Instance.ParameterCrowns.Value = count+1;
        GUIWrapper.Instance.CommandMenuHudPanelCrownChangeValue.Execute();
		
        gameObject.SetActive(false);
    }

}
