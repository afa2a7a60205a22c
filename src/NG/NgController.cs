/*
 * Builds scripted command sequences for NGController and defines the NG types they are made of,
 * plus static flags that every NGController instance shares. Each sequence container (loadNode,
 * clickNode, pveNode) holds a Nodes list of Node steps. Each Node is an ordered list of NodeChild
 * commands: a NodeType tag plus a string-keyed message dictionary filled by one of NodeChild's
 * static factories. The CreateNew*Node helpers close the current step with a Save command before
 * opening the next, and begin every new step with a Wait on LoadingOk. The container is then
 * registered by LoadId through CreateNewLoadNode, CreateClickNode or CreatePveNode.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class NGController : MonoBehaviour
{
    #region 数据结构

    /// <summary>
    /// These flags are static, so every NGController instance and any other class read and write
    /// the same values.
    /// </summary>
    public static bool mIsNGing = false;

    public static bool mIsLoadOver = false;

    public static bool mIsCanClick = true;

    static bool mCanRay = true;

    public static bool CanMoveCamera = false;
    public static bool mIsChangeBornPosition = false;
    public static bool mIsSendHero = false;
    public static bool mIsSendMagic = false;

    #endregion

    /// <summary>
    /// A static list of names shared by all instances; it starts empty.
    /// </summary>
    public static List<string> mLayerDisabled = new List<string>();

    /// <summary>
    /// Closes the current step with a Save command, then opens a new Node, appends it to
    /// loadNode.Nodes and makes a LoadingOk wait its first command. Calling it three times gives
    /// [Wait], [Wait, ..., Save], [Wait, ...]: the last step gets its Save only when another step
    /// is opened. The node field is shared with the click and pve helpers, so a step left open by
    /// one kind of sequence is closed by the next helper of any kind.
    /// </summary>
    void CreateNewNode()
    {
        if (node != null)
            node.Add(NG.NodeChild.Save());

        node = new NG.Node();

        loadNode.Nodes.Add(node);

        node.Add(NG.NodeChild.Wait(NG.WaitType.LoadingOk));
    }

    void CreateNewLoadNode()
    {
        // Registers the finished load container under its LoadId; the Node steps it holds are the
        // ones built by CreateNewNode.
        mLoadNodes.Add(loadNode.LoadId, loadNode);
    }

    /// <summary>
    /// Same step pattern as CreateNewNode, but the new Node is appended to clickNode.Nodes.
    /// </summary>
    void CreateNewClickNode()
    {
        if (node != null)
            node.Add(NG.NodeChild.Save());

        node = new NG.Node();

        clickNode.Nodes.Add(node);

        node.Add(NG.NodeChild.Wait(NG.WaitType.LoadingOk));
    }

    void CreateClickNode()
    {
        // Registers clickNode under its LoadId.
        mClickNodes.Add(clickNode.LoadId, clickNode);
    }

    void CreatePveNode()
    {
        mPveNodes.Add(pveNode.LoadId, pveNode);
    }

    /// <summary>
    /// Same step pattern as CreateNewNode, but the new Node is appended to pveNode.Nodes.
    /// </summary>
    void CreateNewPveNode()
    {
        if (node != null)
            node.Add(NG.NodeChild.Save());

        node = new NG.Node();

        pveNode.Nodes.Add(node);

        node.Add(NG.NodeChild.Wait(NG.WaitType.LoadingOk));
    }

    public static bool IsLoadNodesOver = false;
}

namespace NG
{
    /// <summary>
    /// One step of a sequence. Commands keep the order in which Add was called, since they are
    /// stored in a List.
    /// </summary>
    public class Node
    {
        public List<NodeChild> mChilds = new List<NodeChild>();

        public void Add(NodeChild child)
        {
            mChilds.Add(child);
        }
    }

    /// <summary>
    /// One command. Its parameters are boxed into mMessage under fixed keys such as "Str", "Str2",
    /// "Strs", "Vector", "Int", "Float" and "Bool", so a reader has to know each NodeType's keys
    /// and cast the values back.
    /// </summary>
    public class NodeChild
    {
        public NodeType mType;
        /// <summary>
        /// Each factory builds a new NodeChild and adds distinct keys to it, so Dictionary.Add
        /// never meets a duplicate key here.
        /// </summary>
        public Dictionary<string, object> mMessage = new Dictionary<string, object>();

        /// <summary>
        /// Save carries no message entries, only its type.
        /// </summary>
        public static NodeChild Save()
        {
            return new NodeChild
            {
                mType = NodeType.Save,
            };
        }

        public static NodeChild Hidden(string[] objs)
        {
            var child = new NodeChild();
            child.mType = NodeType.Hidden;
            child.mMessage.Add("Strs", objs);
            return child;
        }

        public static NodeChild Show(string[] objs)
        {
            var child = new NodeChild();
            child.mType = NodeType.Show;
            child.mMessage.Add("Strs", objs);
            return child;
        }

        public static NodeChild Click(string obj)
        {
            var child = new NodeChild();
            child.mType = NodeType.Click;
            child.mMessage.Add("Str", obj);
            return child;
        }

        public static NodeChild Play(string obj, string animation)
        {
            var child = new NodeChild();
            child.mType = NodeType.Play;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Str2", animation);
            return child;
        }

        public static NodeChild UpdatePveProcess(int levelTemplateId, int star)
        {
            var child = new NodeChild();
            child.mType = NodeType.UpdatePveProcess;
            child.mMessage.Add("levelTemplateId", levelTemplateId);
            child.mMessage.Add("star", star);
            return child;
        }

        public static NodeChild Say(string obj, string content)
        {
            var child = new NodeChild();
            child.mType = NodeType.Say;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Str2", content);
            return child;
        }

        public static NodeChild Move(string obj, string tobj, Vector3 trancePositon, Vector3 rotation)
        {
            var child = new NodeChild();
            child.mType = NodeType.Move;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Str2", tobj);
            child.mMessage.Add("Vector", trancePositon);
            child.mMessage.Add("Vector2", rotation);
            return child;
        }


        /// <summary>
        /// 中心点，视野大小
        /// </summary>
        public static NodeChild MoveMainCamera(Vector3 localPosition, int size)
        {
            var child = new NodeChild();
            child.mType = NodeType.MoveMainCamera;
            child.mMessage.Add("Vector", localPosition);
            child.mMessage.Add("Int", size);
            return child;
        }

        /// <summary>
        /// size defaults to -1.0f and is stored under "Float2" unchanged, so this entry is present
        /// even when the caller passes no size.
        /// </summary>
        public static NodeChild TweenMainCamera(Vector3 localPosition, float time, float size = -1.0f)
        {
            var child = new NodeChild();
            child.mType = NodeType.TweenMainCamera;
            child.mMessage.Add("Vector", localPosition);
            child.mMessage.Add("Float", time);
            child.mMessage.Add("Float2", size);
            return child;
        }

        public static NodeChild OpenBox(string[] objs)
        {
            var child = new NodeChild();
            child.mType = NodeType.OpenBox;
            child.mMessage.Add("Strs", objs);
            return child;
        }

        public static NodeChild CloseBox(string[] objs)
        {
            var child = new NodeChild();
            child.mType = NodeType.CloseBox;
            child.mMessage.Add("Strs", objs);
            return child;
        }


        /// <summary>
        /// The WaitType enum value is stored boxed under "WaitType".
        /// </summary>
        public static NodeChild Wait(WaitType waitType)
        {
            var child = new NodeChild();
            child.mType = NodeType.Wait;
            child.mMessage.Add("WaitType", waitType);
            return child;
        }

        /// <summary>
        /// Only StartType.NGBattle reads param: param[0] must be an int and param[1] a string.
        /// Otherwise the casts throw InvalidCastException, and fewer than two arguments throws
        /// IndexOutOfRangeException. For any other StartType, param is ignored and only "StartType"
        /// is stored.
        /// </summary>
        public static NodeChild Start(StartType startType, params object[] param)
        {
            var child = new NodeChild();
            child.mType = NodeType.Start;
            child.mMessage.Add("StartType", startType);

            if (startType == StartType.NGBattle)
            {
                child.mMessage.Add("Int", (int)param[0]);
                child.mMessage.Add("Str", (string)param[1]);
            }

            return child;
        }

        public static NodeChild OpenBuild(EBuildType buildType)
        {
            var child = new NodeChild();
            child.mType = NodeType.OpenBuild;
            child.mMessage.Add("EBuildType", buildType);
            return child;
        }

        public static NodeChild OpenHero(EHeroAttributeType heroType)
        {
            var child = new NodeChild();
            child.mType = NodeType.OpenHero;
            child.mMessage.Add("EHeroAttributeType", heroType);
            return child;
        }

        /// <summary>
        /// Stores only a duration under "Float".
        /// </summary>
        public static NodeChild Free(float time)
        {
            var child = new NodeChild();
            child.mType = NodeType.Free;
            child.mMessage.Add("Float", time);
            return child;
        }

        public static NodeChild OCScrollView(string obj, bool boolValue)
        {
            var child = new NodeChild();
            child.mType = NodeType.OCScrollView;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Bool", boolValue);
            return child;
        }


        public static NodeChild BattlePause(bool boolValue)
        {
            var child = new NodeChild();
            child.mType = NodeType.BattlePause;
            child.mMessage.Add("Bool", boolValue);
            return child;
        }

        /// <summary>
        /// Stores the object name under "Str" and the integer under "Int".
        /// </summary>
        public static NodeChild WaitLabel(string obj, int intValue)
        {
            var child = new NodeChild();
            child.mType = NodeType.WaitLabel;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Int", intValue);
            return child;
        }

        public static NodeChild OpenPve()
        {
            var child = new NodeChild();
            child.mType = NodeType.OpenPve;
            return child;
        }

        public static NodeChild ClosePve()
        {
            var child = new NodeChild();
            child.mType = NodeType.ClosePve;
            return child;
        }

        /// <summary>
        /// LayerUsable and LayerDisabled carry only a name under "Str"; the two differ only in
        /// their NodeType.
        /// </summary>
        public static NodeChild LayerUsable(string obj)
        {
            var child = new NodeChild();
            child.mType = NodeType.LayerUsable;
            child.mMessage.Add("Str", obj);
            return child;
        }

        public static NodeChild LayerDisabled(string obj)
        {
            var child = new NodeChild();
            child.mType = NodeType.LayerDisabled;
            child.mMessage.Add("Str", obj);
            return child;
        }

        /// <summary>
        /// The scale vector is stored under the "Vector" key.
        /// </summary>
        public static NodeChild Translate(string obj, Vector3 scale)
        {
            var child = new NodeChild();
            child.mType = NodeType.Translate;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Vector", scale);
            return child;
        }

        /// <summary>
        /// time goes under "Float" and floatValue under "Float2", the same key layout as
        /// TweenMainCamera.
        /// </summary>
        public static NodeChild AlphaSprite(string obj, float time, float floatValue)
        {
            var child = new NodeChild();
            child.mType = NodeType.AlphaSprite;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Float", time);
            child.mMessage.Add("Float2", floatValue);
            return child;
        }

        public static NodeChild PlayMusic(string obj, bool boolValue)
        {
            var child = new NodeChild();
            child.mType = NodeType.PlayMusic;
            child.mMessage.Add("Str", obj);
            child.mMessage.Add("Bool", boolValue);
            return child;
        }

        public static NodeChild PlaySound(string obj)
        {
            var child = new NodeChild();
            child.mType = NodeType.PlaySound;
            child.mMessage.Add("Str", obj);
            return child;
        }
    }

    /// <summary>
    /// One sequence plus the fields that describe it; LoadId is the key used when it is registered.
    /// </summary>
    public class LoadNode
    {
        public int LoadId;
        public LoadType LoadType;

        public EBuildingType BuildingType;
        public int BuldingLevel;
        public int PveLevel;
        public bool IsFreeRooms;
        public EBuildingType FreeRoomsType;
        public ECurrencyType AddResourceType;
        public int AddResourceValue;

        /// <summary>
        /// Steps in the order the CreateNew*Node helpers appended them.
        /// </summary>
        public List<Node> Nodes = new List<Node>();
    }
}
