/*
 * Exposes a statement's text, audio clip and meta string, all read-only.
 */
using UnityEngine;

namespace NodeCanvas.DialogueTrees{

	public interface IStatement {
		string text{get;}
		AudioClip audio{get;}
		string meta{get;}
	}
}
