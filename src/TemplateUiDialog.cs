/*
 * A menu template under another class name that adds no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class TemplateUiDialog : TemplateUiMenu
{
}
