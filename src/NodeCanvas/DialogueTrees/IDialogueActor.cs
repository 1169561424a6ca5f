using UnityEngine;

namespace NodeCanvas.DialogueTrees{
	/// <summary>
	/// An interface representing an actor. Can be easily implemented in any companion class to make it compatible with NodeCanvas
	/// </summary>
	public interface IDialogueActor {

		/// <summary>
		/// name and transform match UnityEngine.Component members, so a MonoBehaviour already
		/// satisfies both.
		/// </summary>
		string name{get;}
		Texture2D portrait{get;}
		Sprite portraitSprite{get;}
		Vector3 dialoguePosition {get;}
		Color dialogueColor{get;}
		Transform transform{get;}

	}
}
