// Stand-in for Dialogue System for Unity (Pixel Crushers): small actor and trigger components and Tools. Not the real Dialogue System.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	// The name the dialogue UI shows for this actor.
	public class OverrideActorName : MonoBehaviour
	{
		public string overrideName;
	}

	// Barks a line of its bark conversation when asked.
	public class BarkStarter : MonoBehaviour
	{
		public string conversation;

		public void TryBark(Transform target) => DialogueManager.Bark(conversation, transform, target);
	}

	// Marks an actor that can bark.
	public class Barkable : MonoBehaviour
	{
	}

	// Starts its conversation when the object is used (OnUse), with the user as actor and this object as conversant.
	public class ConversationTrigger : MonoBehaviour
	{
		public string conversation;
		public Transform actor;

		public void OnUse(Transform user) => DialogueManager.StartConversation(conversation, actor ? actor : user, transform);
	}

	// Switches components on or off as its dialogue event starts and ends; a caller may fire it by hand
	// (TryStartActions / TryEndActions with the actor).
	public class SetComponentEnabledOnDialogueEvent : MonoBehaviour
	{
		[System.Serializable]
		public class SetComponentEnabledAction { public Behaviour target; public bool state; }

		public SetComponentEnabledAction[] onStart = new SetComponentEnabledAction[0];
		public SetComponentEnabledAction[] onEnd = new SetComponentEnabledAction[0];

		public void TryStartActions(Transform actor) => Apply(onStart);
		public void TryEndActions(Transform actor) => Apply(onEnd);
		static void Apply(SetComponentEnabledAction[] actions) { foreach (var a in actions) if (a.target) a.target.enabled = a.state; }
	}

	public static class Tools
	{
		// On the object, else its children, else its parents.
		public static T GetComponentAnywhere<T>(GameObject gameObject) where T : Component
		{
			if (!gameObject) return null;
			var c = gameObject.GetComponent<T>();
			if (!c) c = gameObject.GetComponentInChildren<T>();
			if (!c) c = gameObject.GetComponentInParent<T>();
			return c;
		}
	}
}

namespace PixelCrushers.DialogueSystem.Examples
{
	// Turns the object to face the main camera.
	public class AlwaysFaceCamera : MonoBehaviour
	{
		void Update()
		{
			var cam = Camera.main;
			if (cam) transform.rotation = cam.transform.rotation;
		}
	}
}
