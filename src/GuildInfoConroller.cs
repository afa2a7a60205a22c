/*
 * Only holds two object references for GuiController and adds no behaviour.
 */
using UnityEngine;

public class GuildInfoConroller : GuiController {

	public GameObject Info;
	public GameObject Infos;
}
