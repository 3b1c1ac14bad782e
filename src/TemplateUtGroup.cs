/*
 * A template type that adds nothing to TemplateBase.
 */
using UnityEngine;

public class TemplateUtGroup : TemplateBase {
	
}
