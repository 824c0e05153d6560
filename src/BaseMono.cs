/*
 * Base class giving subclasses cached access to the scene's GameLord and GameGUI, found by
 * searching the scene, and to this object's transform and AnimationController.
 */
using UnityEngine;

public class BaseMono : MonoBehaviour {
	
	private GameLord p_gamelord;
	protected GameLord pGameLord
	{
		get
		{
			// While nothing is found the field stays null, so each access searches the scene
			// again.
			if (p_gamelord == null)
			p_gamelord = FindObjectOfType(typeof(GameLord)) as GameLord;

			return p_gamelord;
		}
	}
	
	private Transform p_transform;
	protected Transform pTransform
	{
		get
		{
			if (p_transform == null)
			p_transform = transform;

			return p_transform;
		}
	}
	
	private GameGUI p_gamegui;
	protected GameGUI pGameGUI
	{
		get
		{
			if (p_gamegui == null)
			p_gamegui = FindObjectOfType(typeof(GameGUI)) as GameGUI;

			return p_gamegui;
		}
	}
	
	private AnimationController p_animcontrol;
	protected AnimationController pAnimControl
	{
		get
		{
			if (p_animcontrol == null)
			p_animcontrol = GetComponent(typeof(AnimationController)) as AnimationController;

			return p_animcontrol;
		}
	}
}
