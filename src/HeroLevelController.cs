/*
 * GUI controller that only holds a level GameObject reference.
 */
using UnityEngine;
public class HeroLevelController : GuiController {
	public GameObject mLevel;
	public HeroLevelController(){}
}
