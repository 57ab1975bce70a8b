/*
 * Names this model "Reaction" through the base class's InitiateName hook.
 */
using UnityEngine;

public class ReactionModel : MVC_Model {
	protected override void InitiateName() {
		_name = "Reaction";
	}
}
