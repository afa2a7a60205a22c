/*
 * Plays scripted story sequences over the UI. StartStory has OnStart fill a Story.Node with steps
 * chosen by story id, then starts the Begin coroutine, which walks those steps in order. Begin
 * serves timed pauses itself and hands every other step to Update through the shared mMessage
 * slot; it does not move on until Update has cleared that slot. Update performs the step on the
 * main loop and can leave the slot set to retry on later frames, which is how clicks, animations
 * and game-state waits hold the story. When Begin runs out of steps, or StopStory is called,
 * mIsRunOver makes Update hide the story panel, clear the object cache, turn PVE ray hits back on
 * and invoke the caller's end action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NG;

/// <summary>
/// Expects ButtonSkip to be assigned and the object "UI Root/UIPanel/Story" to exist, since Awake
/// and StartStory call into both directly.
/// </summary>
public class StoryController : MonoBehaviour
{
	/// <summary>
	/// Step list for the story being played. OnStart replaces it, and Begin reads its mChilds list
	/// in index order.
	/// </summary>
	private Story.Node node;
	/// <summary>
	/// Shown only for story 0. Awake wires its click to OnclickSkip, and both StopStory and the end
	/// cleanup in Update hide it again.
	/// </summary>
	public UIButton ButtonSkip;

	/// <summary>
	/// Builds the step list for one story id, in play order. Begin hands the steps out one at a
	/// time, so each entry runs only after the previous one has finished; a Click step, for
	/// example, holds all later steps until the player taps. args is read only by ids 101 to 103.
	/// </summary>
	void OnStart(int storyId, params object[] args)
	{
		// A new node on each call, so steps from an earlier story are never replayed.
		node = new Story.Node();

		Debug.Log ("OnStart :" + storyId);
	
		// An id with no case below leaves the node empty. Begin's loop then runs zero times and
		// sets mIsRunOver, and the next Update frame closes the panel and invokes the end action
		// straight away.
		switch (storyId) { 
			// Story 0 runs on timers alone: it has no Click steps. Its Free pauses add up to 55.5
			// seconds (1.5 + 3.5 + 3.5 + 2.5 + 5.0 + ... + 2.0), plus about a frame for each other
			// step while Update runs it. It is also the only id for which StartStory shows the
			// skip button.
			case 0:        
			{       
				// The second argument is the loop flag passed to GameApp.PlayMusic, so this track
				// plays once and does not loop under the captions.
				node.Add(Story.NodeChild.PlayMusic("voice",false));
				// Free pauses inside the coroutine itself. mMessage stays null in the meantime, so
				// Update does nothing for these 1.5 seconds.
				node.Add(Story.NodeChild.Free(1.5f));                
				// The label is activated first so the tweens that follow act on an active object.
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/Label"));                
				// NGUI's TweenAlpha.Begin takes a duration and a target alpha, and Update passes
				// the two floats in that order. (0.0, 0.0) therefore makes the label fully
				// transparent at once, before any text is set.
				node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.0f,0.0f));                
				// (0.3, 1.0) fades the label in to full opacity over 0.3 seconds. Update does not
				// wait for the tween, so the Say step below runs on the next frame.
				node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.3f,1.0f));                
				// Say only swaps the UILocalize key on the label, so the text shown is whatever
				// the localisation entry for that key holds.
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening001"));                
				// This pause keeps the caption on screen. Without a Free between two Say steps,
				// the first text would be replaced on the very next frame.
				node.Add(Story.NodeChild.Free(3.5f));                
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening002"));                
				node.Add(Story.NodeChild.Free(3.5f));                
				// (1.0, 0.0) fades the label out over one second. The 2.5-second Free that follows
				// leaves about 1.5 seconds of empty screen before the next fade-in.
				node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",1.0f,0.0f));
                node.Add(Story.NodeChild.Free(2.5f)); 
                // The same block now repeats for each pair of caption keys: fade in over 0.3 s,
                // two Say steps each followed by a pause, fade out over 1 s, then a short gap.
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.3f,1.0f));    
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening003"));                
                node.Add(Story.NodeChild.Free(5.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening004"));                
                node.Add(Story.NodeChild.Free(3.5f));                
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",1.0f,0.0f));
                node.Add(Story.NodeChild.Free(1.0f)); 
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.3f,1.0f));     
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening005"));                
                node.Add(Story.NodeChild.Free(3.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening006"));                
                node.Add(Story.NodeChild.Free(4.0f));                
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",1.0f,0.0f));
                node.Add(Story.NodeChild.Free(1.0f));
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.3f,1.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening007"));                
                node.Add(Story.NodeChild.Free(4.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening008"));                
                node.Add(Story.NodeChild.Free(3.0f));                
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",1.0f,0.0f));
                node.Add(Story.NodeChild.Free(1.0f));
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.3f,1.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening009"));                
                node.Add(Story.NodeChild.Free(4.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening010"));                
                node.Add(Story.NodeChild.Free(3.0f));                
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",1.0f,0.0f));
                node.Add(Story.NodeChild.Free(1.0f));
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",0.3f,1.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening011"));                
                node.Add(Story.NodeChild.Free(3.0f));                
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening012"));                
                node.Add(Story.NodeChild.Free(3.0f));                
                // The last block shows three captions, not two, before the final fade.
                node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/Label","Opening013"));                
                node.Add(Story.NodeChild.Free(3.0f));                
                node.Add(Story.NodeChild.AlphaSprite("UI Root/UIPanel/Story/Label",1.0f,0.0f));
                node.Add(Story.NodeChild.Free(2.0f));
                // Hiding the label at the end matters because the alpha tweens change only
                // transparency and leave the object active.
                node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/Label"));
			}
			break;
			// Ids 1 to 19 are dialogue scenes built from one pattern. NPCBlack is shown and
			// animated in, and all three talk panels are hidden. Each spoken line then shows a
			// panel, sets its label key, plays a face pose and the panel's in-animation, and waits
			// for a tap on that panel's Black object.
			case 1:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				// Hidden takes several paths, and Update deactivates each one it can resolve. This
				// single step therefore clears all three talk panels before the first line.
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				// The text key is set before the panel animates in, so the line is already in
				// place when the panel appears.
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story001"));
				// Play holds the story until a non-looping clip stops, or for about 0.5 seconds if
				// the clip loops. The pose and the panel animation therefore run one after the
				// other, not together.
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				// Click holds the story here. Update registers OnClick on this object's UIButton
				// and keeps the step pending until a tap moves mIsClick from 1 to 2.
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				// Face swap on the NPCtalk speaker: Face2 is shown and Face1 hidden for the next
				// line. The last steps of this case swap them back.
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				// When the same panel speaks again, NPCTalkOut and NPCTalkIn take the place of the
				// full NPCOut/NPCIn pair, and the panel stays active between the two lines.
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story002"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				// NPCOut plays before Hidden. The Play step only ends once the clip has stopped,
				// so the exit animation finishes while the panel is still active.
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story003"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				// The backdrop is deactivated and then given its NPCBlackOut clip. FindObj still
				// returns it from the cache, where the earlier Show step stored it.
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				// Face1 is shown again and Face2 hidden, so the next story that uses NPCtalk
				// starts from Face1.
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));				
			}
			break;
			// Same pattern, with NPCtalk3 speaking first. NPCtalk3 plays its poses on an
			// NpcFaceLift child, just like NPCtalk.
			case 2:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story005"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				// Here the face is swapped before the text is set, so Face4 is already visible as
				// NPCtalk enters. The closing steps of this case restore Face1.
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story006"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story007"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));				
			}
			break;
			// NPCtalk2 plays its pose clips on its NpcFaceRight child, not on NpcFaceLift. Its
			// Show, Say, Click and Hidden paths follow the same layout as the other panels.
			case 3:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story009"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand9"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story010"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story011"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story012"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				// The face changes between two lines from the same panel: after the tap and before
				// NPCTalkOut, so the new face is set before the second line's text and pose.
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story013"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));				
			}
			break;
			// This story swaps no faces, so it ends without a Face1 restore.
			case 4:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story016"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story017"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story018"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				// NPCtalk3 speaks two lines in a row, so the NPCTalkOut/NPCTalkIn pair links them
				// and the panel does not leave and re-enter.
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story019"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
			}
			break;
			// After NPCtalk's opening line, NPCtalk2 and NPCtalk3 take turns. Each change of panel
			// uses the full NPCOut, Hidden, Show, NPCIn sequence.
			case 5:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story021"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story022"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand9"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story023"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story024"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story025"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));				
			}
			break;
			// Face2 is used for NPCtalk's first line, and Face1 is restored before NPCtalk speaks
			// again, so this story needs no restore at its end.
			case 6:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story027"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story028"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand9"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story029"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story030"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story031"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));						
			}
			break;
			case 7:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story033"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story034"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story035"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story036"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story037"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand7"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
			}
			break;
			case 8:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story040"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story041"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story042"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story043"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story044"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
			}
			break;
			// NPCtalk2 speaks twice in a row through NPCTalkOut/NPCTalkIn, playing a different
			// NpcFaceRight pose for the second line.
			case 9:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story046"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story047"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand7"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story048"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story049"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story050"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));				
			}
			break;
			case 10:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story052"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story053"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story054"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story055"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
			}
			break;
			case 11:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story057"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story058"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story059"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story060"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
			}
			break;
			// Face3 is set before NPCtalk is even shown, and Face1 comes back right after the
			// first tap. The ending therefore has no face restore.
			case 12:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story062"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story063"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story064"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));				
			}
			break;
			case 13:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story066"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story067"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story068"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story069"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
			// NPCtalk's face goes from Face3 to Face4 across two separate appearances, and each
			// swap hides the previous face. The ending restores Face1 by hiding Face4.
			case 14:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story071"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story072"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand9"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story073"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story074"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story075"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story076"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));				
			}
			break;
			// The longest dialogue. NPCtalk's face moves through Face2, Face1, Face4, Face1 and
			// Face3 across its lines; each swap shows one face and hides the one before, and Face3
			// is hidden again at the end.
			case 15:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story078"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story079"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story080"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story081"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story082"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story083"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story084"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story085"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story086"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story087"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face3"));				
			}
			break;
			
			// NPCtalk2 opens and closes the exchange with NPCtalk3 between. Face4 is active only
			// for NPCtalk's two middle lines.
			case 16:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story089"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand9"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story090"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story091"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","story092"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story093"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","story094"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","story095"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));				
			}
			break;
			// The shortest dialogue: one line each from NPCtalk and NPCtalk3. From this id on, the
			// text keys use the Story_ prefix.
			case 17:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","Story_100"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","Story_101"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
			case 18:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","Story_103"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","Story_104"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","Story_105"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","Story_106"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand3"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face2"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
			// Same layout as story 5, with NPCtalk's Face4 restored to Face1 just before the
			// backdrop leaves.
			case 19:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label","Story_108"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","Story_109"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand9"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk3/Sprite/Label","Story_110"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3/NpcFaceLift","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk3/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk3","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk2/Sprite/Label","Story_111"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2/NpcFaceRight","Stand5"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk2/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk2","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk2"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face1"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift/Face4"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
			// Ids 101 to 103 show text keys supplied by the caller on NPCtalk: args[0] here,
			// args[0] and args[1] for 102, and args[0] to args[2] for 103. Each cast throws
			// InvalidCastException if the argument is not a string, and indexing past the end of
			// args throws IndexOutOfRangeException.
			case 101:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label",(string)args[0]));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
			// Two caller keys, linked by NPCTalkOut/NPCTalkIn so the panel stays up between them.
			case 102:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label",(string)args[0]));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label",(string)args[1]));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
			// Three caller keys on the same panel; the second and third both use the Stand2 pose.
			case 103:
			{
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackIn"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk","UI Root/UIPanel/Story/NPCtalk2","UI Root/UIPanel/Story/NPCtalk3"));
				node.Add(Story.NodeChild.Show("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label",(string)args[0]));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand4"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label",(string)args[1]));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkOut"));
				node.Add(Story.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label",(string)args[2]));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk/NpcFaceLift","Stand2"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCTalkIn"));
				node.Add(Story.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCtalk","NPCOut"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCtalk"));
				node.Add(Story.NodeChild.Hidden("UI Root/UIPanel/Story/NPCBlack"));
				node.Add(Story.NodeChild.Play("UI Root/UIPanel/Story/NPCBlack","NPCBlackOut"));					
			}
			break;
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
		// Static fields keep their values across scene loads, so they are reset here. A stale
		// mIsChangeBornPosition or mIsSendHero would otherwise let a matching Wait step pass at
		// once.
		mIsStorying = false;
		mIsChangeBornPosition = false;
		mIsSendHero = false;

		// One delegate instance is kept so the Click step can test onClick.Contains against it and
		// avoid adding OnClick twice to the same button.
		DelegateOnclick = new EventDelegate(new EventDelegate.Callback(OnClick));
		// The skip button is subscribed once per component instance, when it wakes.
		ButtonSkip.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickSkip)));
	}
	
	/// <summary>
	/// Entry point for callers. action runs once the story has finished or been stopped, and it is
	/// invoked from Update, not from the coroutine.
	/// </summary>
	public void StartStory(int storyId, System.Action action, params object[] args)
	{
		// Kept until the end cleanup. A second StartStory before then overwrites it, so only the
		// latest action is invoked.
		mActionStoryEnd = action;
		mIsRunOver = false;
		// PVE ray hits stay off for the whole story; the end cleanup in Update turns them back on.
		GameApp.GuildSystem.PveLevelManager.CloseRayHit();
		// The story panel is activated before OnStart and Begin, so the steps can resolve and show
		// its children.
		FindObj ("UI Root/UIPanel/Story").SetActive(true);
		OnStart (storyId, args);
		if (storyId == 0) {
			ButtonSkip.gameObject.SetActive(true);
		}
		
		// Started by name so that StopStory can stop it with StopCoroutine("Begin"). In Unity, the
		// string overload only stops coroutines that were started by name.
		StartCoroutine ("Begin");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs at most one pending step per frame. A case that ends in return leaves mMessage set,
		// so the same step is tried again next frame and Begin stays blocked. A case that ends in
		// break reaches the line that clears mMessage, which lets Begin publish the next step.
		if(mMessage != null)
		{
			// Begin stores the node type under "Type" before publishing, so every message read
			// here carries it.
			type = (Story.NodeType)mMessage["Type"];
			switch(type)
			{
				case Story.NodeType.Hidden:
				{
					// Empty strings in the path list are skipped, and paths FindObj cannot resolve
					// are ignored, so a Hidden step never blocks.
					objs = (string[])mMessage["Strs"];
					for(int i = 0; i < objs.Length; ++i)
					{
						if(objs[i].Length > 0)
						{	
							GameObject gameObj = FindObj(objs[i]);
							if(gameObj != null)
							{					
								gameObj.SetActive(false);
							}
						}
					}
				}
				break;
				case Story.NodeType.Show:
				{
					// Same handling as Hidden, but it activates the objects; paths that cannot be
					// found are skipped and the step is still consumed.
					objs = (string[])mMessage["Strs"];
					for(int i = 0; i < objs.Length; ++i)
					{
						if(objs[i].Length > 0)
						{	
							GameObject gameObj = FindObj(objs[i]);
							if(gameObj != null)
							{					
								gameObj.SetActive(true);
							}
						}
					}
				}
				break;
				case Story.NodeType.Click:
				{
					// The target is resolved again on every frame while the step is pending, so a
					// button that is missing on the first frame is retried until it appears.
					obj = (string)mMessage["Str"];
					GameObject gameObj = FindObj(obj);
					// mIsClick is a three-state handshake with OnClick: 0 means not yet armed, 1
					// means armed and waiting, and 2 means a tap has arrived. Trace: the first
					// frame arms the button and sets 1; a tap calls OnClick, which sets 2; the
					// next frame resets it to 0 and consumes the step.
					switch(mIsClick)
					{
						case 0:
						{
							// If the object is not found, mIsClick stays 0 and the method returns,
							// so arming is retried on every frame.
							if(gameObj != null)
							{								
								if(gameObj.GetComponent<UIButton>() != null)
								{
									// The delegate is not removed after the tap. The Contains
									// check keeps repeated Click steps on the same button from
									// adding it twice, and OnClick ignores taps unless mIsClick is
									// 1.
									if(!gameObj.GetComponent<UIButton>().onClick.Contains(DelegateOnclick))
									{
										gameObj.GetComponent<UIButton>().onClick.Add(DelegateOnclick);
									}
									// This one path also registers on onContinuousClick, so either
									// event list can complete the step.
									if(obj.Equals("UI Root/UIPanel/Train/Window/Window1/TableMonster/1MonsterIcon(Clone)"))
									{
										gameObj.GetComponent<UIButton>().onContinuousClick.Add(DelegateOnclick);
									}
								}								
								// From here the step only waits; nothing else is registered until
								// mIsClick returns to 0.
								mIsClick = 1;
							}
						}
						return;
						case 1:
						{
						}
						return;
						case 2:
						{
							// Reset for the next Click step. The break below lets the message be
							// cleared.
							mIsClick = 0;
						}
						break;
					}
				}
				break;
				case Story.NodeType.Play:
				{
					// A missing object reaches the break below, so the step is dropped without
					// playing anything.
					obj = (string)mMessage["Str"];
					animationName = (string)mMessage["Str2"];
					GameObject gameObj = FindObj(obj);
					if(gameObj != null)
					{
						Animation anim = gameObj.GetComponent<Animation>();		
						// A looping clip never stops on its own, so the step is held for a fixed
						// time instead. CrossFade starts on the first frame (timer at 0), and once
						// the summed deltaTime reaches 0.5 seconds the timer is reset and the step
						// consumed. At 60 frames per second that is about 30 frames.
						if(anim.GetClip(animationName).wrapMode == WrapMode.Loop)
						{
							if (mAnimationLoopTime == 0)
							{
								anim.CrossFade(animationName);
							}
							mAnimationLoopTime += Time.deltaTime;
							if (mAnimationLoopTime >= 0.5f)
							{
								mAnimationLoopTime = 0;
							}
							else
							{
								return;
							}
						}
						else
						{
							// A non-looping clip is started on the first frame, with mIsPlay
							// recording that. The step is consumed on the first later frame where
							// IsPlaying reports the clip finished, and mIsPlay is reset so the
							// next Play step starts its own clip.
							if(!mIsPlay)
							{						
								anim.Play(animationName);
								mIsPlay = true;
								return;
							}
							else if(mIsPlay && !anim.IsPlaying(animationName))
							{
								mIsPlay = false;
							}						
							else
							{
								return;
							}
						}
					}
				}
				break;
				case Story.NodeType.Say:
				{
					// UILocalize.SetKey makes the label show the localised text for this key. A
					// missing object just skips the step.
					obj = (string)mMessage["Str"];
					content = (string)mMessage["Str2"];
					GameObject gameObj = FindObj(obj);
					if(gameObj != null)
					{							
						gameObj.GetComponent<UILocalize>().SetKey(content);
					}
				}	
				break;
				case Story.NodeType.Move:
				{
					// Places one object at another's on-screen position plus offset v1, then sets
					// its rotation to the Euler angles in v2, starting from identity.
					obj = (string)mMessage["Str"];
					tobj = (string)mMessage["Str2"];
					Vector3 v1 = (Vector3)mMessage["Vector"];
					Vector3 v2 = (Vector3)mMessage["Vector2"];

					GameObject gameObj  = FindObj(obj);
					GameObject gameObj2  = FindObj(tobj);
					// If either object is missing, the step stays pending and is retried every
					// frame until both exist.
					if(gameObj != null && gameObj2 != null)
					{
						// For a target on the PVE layer, its world position is projected through
						// PveLevelManager's camera to screen space and back through the UI camera,
						// so gameObj lands over the target as drawn on screen. gameObj keeps its
						// own z.
						if(gameObj2.layer == LayerMask.NameToLayer("PVE"))
						{
							Vector3 pos = PveLevelManager.Instances.mCamera.WorldToScreenPoint(gameObj2.transform.position);
							Vector3 pos1 = GameGui.GameUICamera.ScreenToWorldPoint(pos);
							Vector3 pos2 = new Vector3(pos1.x, pos1.y, gameObj.transform.position.z);
							gameObj.transform.position = pos2 + v1;
						}
						else if(gameObj2.layer == 8 || gameObj2.layer == LayerMask.NameToLayer("VIP"))
						{
							// Targets on layer 8 or the VIP layer are projected the same way, but
							// through Camera.main.
							Vector3 pos = Camera.main.WorldToScreenPoint(gameObj2.transform.position);
							Vector3 pos1 = GameGui.GameUICamera.ScreenToWorldPoint(pos);
							Vector3 pos2 = new Vector3(pos1.x, pos1.y, gameObj.transform.position.z);
							gameObj.transform.position = pos2 + v1;
						}
						else
						{
							// Any other layer uses the target's world position directly, with no
							// camera conversion.
							gameObj.transform.position = gameObj2.transform.position + v1;
						}
						// Resetting to identity first makes v2 an absolute rotation, not one added
						// to whatever rotation gameObj had.
						gameObj.transform.localRotation = Quaternion.identity;
						gameObj.transform.Rotate(v2);
					}
					else
					{
						return;
					}
				}
				break;
				case Story.NodeType.MoveMainCamera:
				{
					Vector3 vect = (Vector3)mMessage["Vector"];
					// The Int value becomes the orthographic size, so this step can only set
					// whole-number sizes.
					int size = (int)mMessage["Int"];
					Camera.main.transform.localPosition = vect;
					Camera.main.orthographicSize = size;
				}
				break;
				case Story.NodeType.TweenMainCamera:
				{
					Vector3 vect = (Vector3)mMessage["Vector"];
					float duration = (float)mMessage["Float"];
					float size = (float)mMessage["Float2"];
					// The tweens run on their own and the step is consumed in the same frame, so
					// later steps do not wait for the camera to arrive.
					TweenPosition.Begin(Camera.main.gameObject,duration,vect);
					// A negative Float2 leaves the orthographic size alone and only the position
					// is tweened.
					if(size >= 0)
					{
						TweenOrthoSize.Begin(Camera.main.gameObject,duration,size);
					}
				}
				break;
				case Story.NodeType.OpenBox:
				{
					objs = (string[])mMessage["Strs"];
					for(int i = 0; i < objs.Length; ++i)
					{
						if(objs[i].Length > 0)
						{	
							GameObject gameObj = FindObj(objs[i]);
							if(gameObj != null)
							{	
								// Only the BoxCollider is switched; NGUI uses colliders to decide
								// which widgets receive touches. Objects without one are skipped.
								BoxCollider collider = gameObj.GetComponent<BoxCollider>();
								if(collider != null)
								{
									collider.enabled = true;
								}
							}
						}
					}
				}
				break;
				case Story.NodeType.CloseBox:
				{
					objs = (string[])mMessage["Strs"];
					for(int i = 0; i < objs.Length; ++i)
					{
						if(objs[i].Length > 0)
						{	
							GameObject gameObj = FindObj(objs[i]);
							if(gameObj != null)
							{	
								// The counterpart of OpenBox: it disables the colliders, and
								// missing objects or colliders are skipped without blocking.
								BoxCollider collider = gameObj.GetComponent<BoxCollider>();
								if(collider != null)
								{
									collider.enabled = false;
								}
							}
						}
					}
				}
				break;
				case Story.NodeType.Wait:
				{
					// Each WaitType names a condition. return keeps the Wait step pending and
					// checks it again next frame, while break lets Update clear the step.
					waitType = (Story.WaitType)mMessage["WaitType"];
					switch(waitType)
						{
							case Story.WaitType.LoadingOk:
							{
								// Progress is compared with exactly 1.0, and it is logged on every
								// frame until then.
								if(GameApp.ResLoader.Progress != 1.0f)
								{
									Debug.Log(GameApp.ResLoader.Progress);
							      	return;
								}
							}
							break;
							case Story.WaitType.CreateAccount:
							{
								// Passes only once the account is registered and the player town
								// exists and has finished initialising.
								if(!GameApp.AccountSystem.IsRegistered() || GameApp.GameWorld.PlayerTown == null || (GameApp.GameWorld.PlayerTown != null && GameApp.GameWorld.PlayerTown.mIsInitOver == false))
								{
									return;
								}
							}
							break;
							case Story.WaitType.CreateMonster:
							{
								// Holds until the current town's monster population reaches 8.
								if(GameApp.GameWorld.CurrentTown.MonsterPopula < 8)
								{
									return;
								}
							}
							break;
							case Story.WaitType.ProducingMonster:
							{
								// Monsters still queued in any barracks count as already present.
								// Example: a population of 5 with queues totalling 2 and 1 gives 5
								// + 3 = 8, so the wait ends.
								int count = 0;
								foreach(Barracks barracks in GameApp.GameWorld.CurrentTown.Barracks)
								{
									int mcount = 0;
									foreach(int cc in barracks.MonstersProducting.Values)
									{
									    mcount += cc;
									}
									count += mcount;
								}									

								if(GameApp.GameWorld.CurrentTown.MonsterPopula + count < 8)
								{
									return;
								}
								
							}
							break;
							case Story.WaitType.NpcDefenseEnd:
							{
								// These battle flags are cleared when read, so each end event
								// releases only one Wait step.
								if(!mIsBattleDefenseEnd)
								{
									return;
								}
								mIsBattleDefenseEnd = false;
							}
							break;
							case Story.WaitType.NpcAttackEnd:
							{
								if(!mIsBattleAttackEnd)
								{
									return;
								}
								mIsBattleAttackEnd = false;
							}
							break;
							case Story.WaitType.SendMonster:
							{
								// Passes once the first expedition army holds 7 or fewer entries;
								// with 8 or more, the step keeps waiting.
								if(GameApp.GameWorld.PlayerTown.ExpeditionsArmy[0].Count > 7)
								{
									return;
								}
							}
							break;
							case Story.WaitType.ChangeBornPosition:
							{
								// mIsChangeBornPosition is a public static set outside this class.
								// It is cleared here, so the next such wait needs a new signal.
								if(!mIsChangeBornPosition)
								{
									return;
								}
								mIsChangeBornPosition = false;
							}
							break;
							case Story.WaitType.SendHero:
							{
								// Unlike the flag above, mIsSendHero is not cleared here. Begin
								// clears it when it publishes a SendHero wait, so only a signal
								// raised after that point counts.
								if(!mIsSendHero)
								{
									return;
								}
							}
							break;
						}
				}
				break;
				case Story.NodeType.Start:
				{
					// Each Start step triggers one action and is consumed at once. Several start
					// types have empty cases and do nothing in this class.
					startType = (Story.StartType)mMessage["StartType"];
					switch(startType)
					{
						case Story.StartType.InputName:
						{
						}
						break;
						case Story.StartType.NGBattle:
						{
							// The battle parameters go to the Curtain UI panel in an XTable: the
							// NG battle type, the battle id from Int and the AutoSender string
							// from Str.
							XTable bt = new XTable();
							bt["BattleType"] = (int)BattleType.eNGBattle;
							bt["BattleId"] = (int)mMessage["Int"];
							bt["AutoSender"] = ((string)mMessage["Str"]);
							GameApp.GameGui.OpenUI(EUiPanel.Curtain,bt);
						}
						break;
						case Story.StartType.CanClick:
						{
						}
						break;
						case Story.StartType.CannotClick:
						{
						}
						break;
						case Story.StartType.ShowBornPosition:
						{
							GameApp.BattleSystem.Assist.ShowCanBornPosition();
						}
						break;
						case Story.StartType.CannotClickAll:
						{
							// CannotClickAll opens the BoxCollider UI panel and CanClickAll closes
							// it. The end cleanup does not close it, so a story that opens it
							// needs its own CanClickAll step.
							GameApp.GameGui.OpenUI(EUiPanel.BoxCollider);						
						}
						break;
						case Story.StartType.CanClickAll:
						{
							GameApp.GameGui.CloseUI(EUiPanel.BoxCollider);						
						}
						break;
						case Story.StartType.CanRay:
						{
						}
						break;
						case Story.StartType.CanNotRay:
						{
						}
						break;
						case Story.StartType.CanMoveCamera:
						{
						}						
						break;
						case Story.StartType.CanNotMoveCamera:
						{
						}
						break;
					}
				}
				break;
				// OpenBuild does nothing here and is consumed at once. OpenHero, which Begin also
				// publishes, has no case in this switch and is likewise just cleared.
				case Story.NodeType.OpenBuild:
				{
				}
				break;
				case Story.NodeType.OCScrollView:
				{
					obj = (string)mMessage["Str"];
					boolValue = (bool)mMessage["Bool"];
					// A missing scroll-view object keeps the step pending until it can be found.
					GameObject gameObj = FindObj(obj);
					if(gameObj == null)
					{
						return;
					}
					gameObj.GetComponent<UIScrollView>().enabled = boolValue;
				}
				break;
				case Story.NodeType.BattlePause:
				{
					boolValue = (bool)mMessage["Bool"];
					// true pauses through GameApp.Pause and false resumes through GameApp.Resume;
					// the step is consumed either way.
					if(boolValue)
					{
						GameApp.Pause();
					}
					else
					{
						GameApp.Resume();
					}
				}
				break;
				case Story.NodeType.WaitLabel:
				{
					obj = (string)mMessage["Str"];
					// Waits while the label's text parses as a number that is at least Int.
					// Example: with Int 3, a label reading 5 holds the step and a label reading 2
					// releases it. Text that is not a number, or an object without a UILabel, ends
					// the wait at once, while a missing object keeps it waiting.
					intValue = (int)mMessage["Int"];
					GameObject gameObj = FindObj(obj);
					if(gameObj == null)
					{
						return;
					}
					UILabel label = gameObj.GetComponent<UILabel>();
					if(label != null)
					{
						int _f = 0;
						if(int.TryParse(label.text,out _f))
						{	
							if(_f >= intValue)
							{
						      	return;
							}
						}
					}					
				}
				break;
				case Story.NodeType.OpenPve:
				{
					// OpenPve and ClosePve switch PVE ray hits mid-story; the end cleanup turns
					// them back on either way.
					GameApp.GuildSystem.PveLevelManager.StartRayHit();
				}
				break;
				case Story.NodeType.ClosePve:
				{
					GameApp.GuildSystem.PveLevelManager.CloseRayHit();
				}
				break;
				case Story.NodeType.LayerUsable:
				{
					// LayerUsable and LayerDisabled only read their path. They change nothing and
					// are consumed straight away.
					obj = (string)mMessage["Str"];
				}
				break;
				case Story.NodeType.LayerDisabled:
				{
					obj = (string)mMessage["Str"];
				}
				break;
				case Story.NodeType.Translate:
				{
					obj = (string)mMessage["Str"];
					Vector3 vect = (Vector3)mMessage["Vector"];
					GameObject gameObj  = FindObj(obj);
					if(gameObj == null)
					{
						return;
					}
					// Despite the node name, this sets localScale to the vector. A missing object
					// keeps the step pending.
					gameObj.transform.localScale = vect;
				}
				break;
				case Story.NodeType.AlphaSprite:
				{
					obj = (string)mMessage["Str"];
					float from = (float)mMessage["Float"];
					float to = (float)mMessage["Float2"];
					GameObject gameObj = FindObj(obj);
					if(gameObj == null)
					{
						return;
					}
					// The two floats go to NGUI as a duration and a target alpha. The fade runs
					// independently, so story 0 follows it with Free steps to leave time for it.
					TweenAlpha.Begin(gameObj,from,to);
				}
				break;
				case Story.NodeType.PlayMusic:
				{
					obj = (string)mMessage["Str"];
					bool loop = (bool)mMessage["Bool"];
					// Music and sound steps just call GameApp and are consumed in the same frame.
					GameApp.PlayMusic(obj,loop);
				}
				break;	
				case Story.NodeType.PlaySound:
				{
					obj = (string)mMessage["Str"];
					GameApp.PlaySound(obj);
				}
				break;			
			}
			// Clearing the slot is what releases Begin's wait loop to publish the next step.
			mMessage = null;
		}
		else
		{
			// Cleanup runs only when no step is pending. A normal finish and StopStory, which also
			// clears mMessage, both reach it on the next frame.
			if(mIsRunOver)
			{
				FindObj ("UI Root/UIPanel/Story").SetActive(false);
				ButtonSkip.gameObject.SetActive(false);
				// The cache is emptied so that objects destroyed or replaced between stories are
				// looked up again.
				mGameObjects.Clear();
				GameApp.GuildSystem.PveLevelManager.StartRayHit();
				// Reset before the action is invoked, so the cleanup and the callback run once per
				// story.
				mIsRunOver = false;
				if(mActionStoryEnd != null)
				{
					mActionStoryEnd.Invoke();
				}				
			}
		}
	}
	
	/// <summary>
	/// Producer side of the step handoff. Before each step it polls every 0.01 seconds until Update
	/// has cleared mMessage, then either publishes the step's message or, for Free, sleeps in
	/// place. Only one message is published at a time, so steps never overlap.
	/// </summary>
	IEnumerator Begin()
	{		
		mIsRunOver = false;
		mIsStorying = true;
		for(int i = 0; i < node.mChilds.Count; ++i)
		{
			Story.NodeChild child = node.mChilds[i];
			// mIsStorying is public and static. Setting it false ends this loop at the next check,
			// and the lines after the loop still set mIsRunOver so Update runs the end cleanup.
			while(mMessage != null && mIsStorying)
			{
				yield return new WaitForSeconds(0.01f);
			}	
			if(!mIsStorying)
			{
				break;
			}
			// Dictionary.Add throws if "Type" is already present, so a child must never pass
			// through this loop twice.
			child.mMessage.Add("Type", child.mType);
			switch(child.mType)
			{
				case Story.NodeType.Hidden:
				case Story.NodeType.Show:
				case Story.NodeType.Click:
				case Story.NodeType.Play:
				case Story.NodeType.Say:
				case Story.NodeType.Move:
				case Story.NodeType.MoveMainCamera:
				case Story.NodeType.TweenMainCamera:
				case Story.NodeType.CloseBox:
				case Story.NodeType.OpenBox:
				case Story.NodeType.Start:
				case Story.NodeType.OpenBuild:
				case Story.NodeType.OpenHero:
				case Story.NodeType.OCScrollView:
				case Story.NodeType.BattlePause:
				case Story.NodeType.WaitLabel:
				case Story.NodeType.ClosePve:
				case Story.NodeType.OpenPve:
				case Story.NodeType.LayerUsable:
				case Story.NodeType.LayerDisabled:
				case Story.NodeType.Translate:
				case Story.NodeType.AlphaSprite:
				case Story.NodeType.PlayMusic:
				case Story.NodeType.PlaySound:
				{
					// This hands the step to the next Update. The child's own dictionary is shared
					// by reference, not copied.
					mMessage = child.mMessage;
				}
				break;
				case Story.NodeType.Free:
				{
					// Free is the only step served inside the coroutine. mMessage stays null, so
					// Update stays idle for the whole pause.
					yield return new WaitForSeconds((float)child.mMessage["Float"]);
				}
				break;
				case Story.NodeType.Wait:
				{
					mMessage = child.mMessage;					
					// A SendHero wait clears mIsSendHero as it is published, so a flag raised
					// before this point cannot release it.
					WaitType waitType = (WaitType)mMessage["WaitType"];
					if(waitType == WaitType.SendHero)
					{
						mIsSendHero = false;
					}
				}
				break;
			}
		}
		// Update sees mIsRunOver on its next frame and runs the cleanup and end action; the
		// one-second wait below does not delay that.
		mIsRunOver = true;
		mIsStorying = false;
		yield return new WaitForSeconds(1.0f);
	}
	
	/// <summary>
	/// Ends the current story early. The pending step is discarded, the coroutine is stopped,
	/// and Update is told to run the end cleanup and callback on its next frame.
	/// </summary>
	public void StopStory()
	{
		StopCoroutine("Begin");
		mMessage = null;
		mIsRunOver = true;
		mIsStorying = false;
		ButtonSkip.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Looks up objects by path, with a cache. GameObject.Find only returns active objects, so on a
	/// miss the path is split at '/' and the rest is searched under the root with
	/// Transform.FindChild, which also reaches inactive children. Example: "UI
	/// Root/UIPanel/Story/NPCtalk" looks under "UI Root" for "UIPanel/Story/NPCtalk". When nothing
	/// is found, it logs two lines and returns null.
	/// </summary>
	GameObject FindObj(string name)
	{
		if(!mGameObjects.ContainsKey(name))
		{
			GameObject child = GameObject.Find(name);
			if(child != null)
			{
				mGameObjects.Add(name,child);
			}
			else
			{
				string[] l = name.Split(new char[] { '/' });
				// The first path segment must name an active root object, since parent is used
				// without a check.
				GameObject parent = GameObject.Find(l[0]);
				Transform tt = parent.transform.FindChild(name.Replace(l[0] + "/", string.Empty));
				
				if (tt == null) {
					Debug.Log ("*************************");
					Debug.Log ("find object is null :   " + name);
					return null;
				}
				child = tt.gameObject;
				mGameObjects.Add(name,child);
				return child;
			}
		}
		else
		{
			// A cached object that has since been destroyed compares equal to null in Unity, so
			// the entry is dropped and the lookup repeated.
			if(mGameObjects[name] == null)
			{
				mGameObjects.Remove(name);
				return FindObj(name);
			}
		}
		
		// Reached after a successful GameObject.Find or a cache hit on a live object.
		return mGameObjects[name];
	}
	
	/// <summary>
	/// The Click step registers this on story buttons. It only makes the move from 1 to 2, so taps
	/// before a button is armed, or after its step has ended, are ignored.
	/// </summary>
	void OnClick()
	{
		if(mIsClick == 1)
		{
			mIsClick = 2;
		}
	}
	/// <summary>
	/// Skipping goes through NGController's mStartScene.StopPlay; this handler does not call
	/// StopStory itself.
	/// </summary>
	void OnclickSkip()
	{
		GameApp.msInstance.gameObject.GetComponent<NGController>().mStartScene.StopPlay();		
	}	
	
    /// <summary>
    /// Cache from path to object for FindObj; cleared when a story ends.
    /// </summary>
    Dictionary<string,GameObject> mGameObjects = new Dictionary<string, GameObject>();	
	
	/// <summary>
	/// The one-step handoff slot: Begin assigns it, Update performs the step and sets it back to
	/// null. Non-null means a step is pending.
	/// </summary>
	Dictionary<string,object> mMessage;
	/// <summary>
	/// Click handshake state shared by Update and OnClick: 0 idle, 1 armed, 2 tapped.
	/// </summary>
	int mIsClick = 0;
	/// <summary>
	/// True while a non-looping clip started by a Play step is still running.
	/// </summary>
	bool mIsPlay = false;
	/// <summary>
	/// Set when Begin finishes or StopStory runs; Update resets it after the end cleanup.
	/// </summary>
	bool mIsRunOver  = false;
	/// <summary>
	/// Read by NpcDefenseEnd and NpcAttackEnd waits, which reset them after passing.
	/// </summary>
	bool mIsBattleDefenseEnd = false;
    bool mIsBattleAttackEnd = false;
	/// <summary>
	/// Seconds a looping Play step has been held so far; 0 means its CrossFade has not been started
	/// yet.
	/// </summary>
	float mAnimationLoopTime = 0;
	/// <summary>
	/// Public static signals for ChangeBornPosition and SendHero waits, set outside this class and
	/// reset in Awake.
	/// </summary>
	public static bool mIsChangeBornPosition = false;
	public static bool mIsSendHero = false;
	/// <summary>
	/// True from the start of Begin until its loop ends or StopStory runs.
	/// </summary>
	public static bool mIsStorying = false;
	
	/// <summary>
	/// End callback passed to StartStory and invoked by Update's cleanup.
	/// </summary>
	System.Action mActionStoryEnd;
	
	/// <summary>
	/// Created once in Awake so that Contains checks on button event lists find this same instance.
	/// </summary>
	EventDelegate DelegateOnclick;

	/// <summary>
	/// Scratch fields for Update while it decodes the current message. Each is assigned before it
	/// is read, so none carries state from one step to the next.
	/// </summary>
	Story.NodeType type;
	string[] objs;
	string obj;
	string animationName;
	string content;
	string tobj;
	Story.WaitType waitType;
	Story.StartType startType;
	bool boolValue;
	int intValue;
}
