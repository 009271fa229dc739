/*
 * Keeps the GameObject carrying this component alive across scene loads by marking it in Awake.
 */
using UnityEngine;

namespace Assets.Scripts.Game_Logic
{
	public class DontDestroy : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
