/*
 * Panel controller that keeps GuiController's behavior unchanged, adding no members.
 */
using UnityEngine;

public class BoxColliderController : GuiController
{
}
