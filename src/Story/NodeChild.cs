/*
 * Builds story steps: each static factory returns a NodeChild whose mType names the step and whose
 * mMessage holds its arguments under fixed string keys such as Str, Str2, Strs, Vector, Int, Float
 * and Bool. The same key carries a different meaning per step type, so a reader must switch on
 * mType first and then cast each value back to the exact type stored, since value types are boxed
 * into the object dictionary. Each factory adds every key once, so Dictionary.Add never meets a
 * duplicate here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Story
{
    public class NodeChild
    {
        public NodeType mType;
        /// <summary>
        /// Created empty per instance; Save, OpenPve and ClosePve leave it empty.
        /// </summary>
        public Dictionary<string, object> mMessage = new Dictionary<string, object>();

        public static NodeChild Save()
        {
            return new NodeChild() { mType = NodeType.Save };
        }

        /// <summary>
        /// The params array is stored as one string[] under Strs; calling with no arguments stores
        /// an empty array.
        /// </summary>
        public static NodeChild Hidden(params string[] objs)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Hidden;
            nodeChild.mMessage.Add("Strs", objs);

            return nodeChild;
        }

        public static NodeChild Show(params string[] objs)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Show;
            nodeChild.mMessage.Add("Strs", objs);

            return nodeChild;
        }

        public static NodeChild Click(string obj)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Click;
            // Click stores a single name under Str rather than an array under Strs, so its reader
            // uses a different key than Hidden and Show.
            nodeChild.mMessage.Add("Str", obj);

            return nodeChild;
        }

        public static NodeChild Play(string obj, string animation)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Play;
            nodeChild.mMessage.Add("Str", obj);
            nodeChild.mMessage.Add("Str2", animation);

            return nodeChild;
        }

        public static NodeChild Say(string obj, string content)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Say;
            nodeChild.mMessage.Add("Str", obj);
            nodeChild.mMessage.Add("Str2", content);

            return nodeChild;
        }

        public static NodeChild Move(string obj, string tobj, Vector3 trancePositon, Vector3 rotation)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Move;
            nodeChild.mMessage.Add("Str", obj);
            nodeChild.mMessage.Add("Str2", tobj);

            // Position and rotation are stored as boxed Vector3 values, so later changes to the
            // caller's vectors do not reach the step.
            nodeChild.mMessage.Add("Vector", trancePositon);
            nodeChild.mMessage.Add("Vector2", rotation);

            return nodeChild;
        }

        public static NodeChild MoveMainCamera(Vector3 localPosition, int size)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.MoveMainCamera;

            nodeChild.mMessage.Add("Vector", localPosition);
            // Size is stored as an int under Int, whereas TweenMainCamera stores its size as a
            // float under Float2.
            nodeChild.mMessage.Add("Int", size);

            return nodeChild;
        }

        public static NodeChild TweenMainCamera(Vector3 localPosition, float time, float size = -1)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.TweenMainCamera;

            nodeChild.mMessage.Add("Vector", localPosition);
            nodeChild.mMessage.Add("Float", time);
            // The default of -1 is stored too, so Float2 is always present for this step.
            nodeChild.mMessage.Add("Float2", size);

            return nodeChild;
        }

        /// <summary>
        /// Unlike Hidden and Show this takes a plain array, so callers must build it themselves.
        /// </summary>
        public static NodeChild OpenBox(string[] objs)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.OpenBox;
            nodeChild.mMessage.Add("Strs", objs);

            return nodeChild;
        }

        public static NodeChild CloseBox(string[] objs)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.CloseBox;
            nodeChild.mMessage.Add("Strs", objs);

            return nodeChild;
        }

        public static NodeChild Wait(WaitType waitType)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Wait;

            // The enum is stored boxed, so readers unbox it as WaitType.
            nodeChild.mMessage.Add("WaitType", waitType);

            return nodeChild;
        }

        public static NodeChild Start(StartType startType, params object[] param)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Start;

            nodeChild.mMessage.Add("StartType", startType);

            // Only NGBattle reads the extra parameters: param[0] must be a boxed int and param[1]
            // a string, or the casts throw, and fewer than two params throws on indexing; for any
            // other start type the params are ignored and only StartType is stored.
            if (startType == StartType.NGBattle)
            {
                nodeChild.mMessage.Add("Int", (int)param[0]);
                nodeChild.mMessage.Add("Str", (string)param[1]);
            }

            return nodeChild;
        }

        public static NodeChild OpenBuild(EBuildType buildType)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.OpenBuild;

            nodeChild.mMessage.Add("EBuildType", buildType);

            return nodeChild;
        }

        public static NodeChild OpenHero(EHeroAttributeType heroType)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.OpenHero;

            nodeChild.mMessage.Add("EHeroAttributeType", heroType);

            return nodeChild;
        }

        public static NodeChild Free(float time)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Free;

            nodeChild.mMessage.Add("Float", time);

            return nodeChild;
        }

        public static NodeChild OCScrollView(string obj, bool boolValue)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.OCScrollView;

            nodeChild.mMessage.Add("Str", obj);
            // The flag goes under Bool, the same key BattlePause and PlayMusic use.
            nodeChild.mMessage.Add("Bool", boolValue);

            return nodeChild;
        }

        public static NodeChild BattlePause(bool boolValue)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.BattlePause;

            nodeChild.mMessage.Add("Bool", boolValue);

            return nodeChild;
        }

        public static NodeChild WaitLabel(string obj, int intValue)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.WaitLabel;

            nodeChild.mMessage.Add("Str", obj);
            // WaitLabel pairs a name under Str with an int under Int.
            nodeChild.mMessage.Add("Int", intValue);

            return nodeChild;
        }

        public static NodeChild OpenPve()
        {
            return new NodeChild() { mType = NodeType.OpenPve };
        }

        public static NodeChild ClosePve()
        {
            return new NodeChild() { mType = NodeType.ClosePve };
        }

        public static NodeChild LayerUsable(string obj)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.LayerUsable;

            nodeChild.mMessage.Add("Str", obj);

            return nodeChild;
        }

        public static NodeChild LayerDisabled(string obj)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.LayerDisabled;

            nodeChild.mMessage.Add("Str", obj);

            return nodeChild;
        }

        public static NodeChild Translate(string obj, Vector3 scale)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.Translate;

            nodeChild.mMessage.Add("Str", obj);
            // The scale argument is stored under Vector, the same key Move uses for position.
            nodeChild.mMessage.Add("Vector", scale);

            return nodeChild;
        }

        public static NodeChild AlphaSprite(string obj, float time, float floatValue)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.AlphaSprite;

            nodeChild.mMessage.Add("Str", obj);
            nodeChild.mMessage.Add("Float", time);
            // Float holds the time and Float2 the second value, matching the keys TweenMainCamera
            // uses for time and size.
            nodeChild.mMessage.Add("Float2", floatValue);

            return nodeChild;
        }

        public static NodeChild PlayMusic(string obj, bool boolValue)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.PlayMusic;

            nodeChild.mMessage.Add("Str", obj);
            nodeChild.mMessage.Add("Bool", boolValue);

            return nodeChild;
        }

        public static NodeChild PlaySound(string obj)
        {
            NodeChild nodeChild = new NodeChild();
            nodeChild.mType = NodeType.PlaySound;

            nodeChild.mMessage.Add("Str", obj);

            return nodeChild;
        }
    }
}
