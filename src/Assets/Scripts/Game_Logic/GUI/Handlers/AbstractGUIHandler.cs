/*
 * Base for GUI handlers whose visibility is the enabled state of one serialized canvas; toggling
 * goes through the virtual setter, so subclass overrides also run on toggle.
 */
namespace Assets.Scripts.Game_Logic.GUI.Handlers
{
	using UnityEngine;

	public class AbstractGUIHandler : MonoBehaviour
	{
		[SerializeField] protected Canvas canvas;

		public virtual void setVisibility(bool shouldBeSeen)
		{
			canvas.enabled = shouldBeSeen;
		}
		
		public virtual bool getVisibility()
		{
			return canvas.enabled;
		}

		public virtual void toggleVisibility()
		{
			setVisibility(!getVisibility());
		}
	}
}
