/*
 * Gathers static helpers for a Unity project: URI prefixing, directory creation, a
 * one-char-per-byte UTF-8 round trip, enum shortcuts, a reflection-based binary writer and
 * matching reader, hierarchy traversal and search, find-or-create for objects and components,
 * texture coordinates, mesh building, Bezier evaluation and ray picking. The hierarchy helpers
 * share the ForeachMethod callback type. TraverseGameObject passes a GameObjectTraverseParam whose
 * Continuative flag lets the callback stop descent below the current object. Serialize and
 * Deserialize stay in step only because both sort fields by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using UnityEngine;

public class XUtility
{
	/// <summary>
	/// A new instance is made for each visited object, so clearing Continuative prunes only that
	/// object's subtree; its siblings are still visited by the parent's loop.
	/// </summary>
	public class GameObjectTraverseParam
	{
		public GameObject CurrentGameObject;
		// used to interrupt recursive traversal
		public bool Continuative;
		public GameObjectTraverseParam()
		{
			CurrentGameObject = null;
			Continuative = true;
		}
	}
	
	public delegate void ForeachMethod<T>(T o);

	// uri support
	public static String PathToURI(String protocol, String path)
	{
		if (path.StartsWith(protocol))
		{
			return path;
		}
		return protocol + path;
	}

	public static String FileURI(String path)
	{
		return PathToURI("file://", path);
	}

	public static String JarFileURI(String path)
	{
		return PathToURI("jar:file://", path);
	}

	public static String HttpURI(String path)
	{
		return PathToURI("http://", path);
	}

	// file io
	public static void MakeDir(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	// utf8 support
	public static String encodeUTF8(String str)
	{
		Byte[] src = System.Text.Encoding.UTF8.GetBytes(str);
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < src.Length; ++i)
		{
			sb.Append((char)src[i]);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Expects each char to be below 256, as encodeUTF8 produces; the Byte cast keeps only the low
	/// eight bits of each char.
	/// </summary>
	public static String decodeUTF8(String utf8)
	{
		Byte[] txt = new Byte[utf8.Length];
		for (int i = 0; i < utf8.Length; ++i)
		{
			txt[i] = (Byte)utf8[i];
		}
		return System.Text.Encoding.UTF8.GetString(txt, 0, txt.Length);
	}

	// enum support
	public static String[] EnumNames<T>()
	{
		return Enum.GetNames(typeof(T));
	}

	public static Array EnumValues<T>()
	{
		return Enum.GetValues(typeof(T));
	}

	public static T ParseEnum<T>(String enumStr)
	{
		return (T)Enum.Parse(typeof(T), enumStr);
	}

	/// <summary>
	/// A null callback is ignored; otherwise it runs once per value from Enum.GetValues, in that
	/// order.
	/// </summary>
	public static void TraverseEnum<T>(ForeachMethod<T> onTraverse)
	{
		if (onTraverse == null)
		{
			return;
		}
		foreach (T enumItem in Enum.GetValues(typeof(T)))
		{
			onTraverse(enumItem);
		}
	}

	// object mem serialize
	public static System.IO.MemoryStream Serialize(object o)
	{
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

		System.Reflection.FieldInfo[] fields = o.GetType().GetFields(
			BindingFlags.Instance |
			BindingFlags.NonPublic |
			BindingFlags.Public);

		// GetFields does not promise an order, so sorting by name gives the fixed order that
		// Deserialize repeats.
		Array.Sort(fields, (a, b) =>
		{
			return a.Name.CompareTo(b.Name);
		});

		foreach (System.Reflection.FieldInfo field in fields)
		{
			Type fieldType = field.FieldType;
			object value = field.GetValue(o);

			switch (fieldType.FullName)
			{
				case "System.Boolean":
					bw.Write((bool)value);
					break;

				case "System.Char":
					bw.Write((char)value);
					break;

				case "System.Byte":
					bw.Write((byte)value);
					break;

				case "System.SByte":
					bw.Write((sbyte)value);
					break;

				case "System.Int16":
					bw.Write((Int16)value);
					break;

				case "System.UInt16":
					bw.Write((UInt16)value);
					break;

				case "System.Int32":
					bw.Write((Int32)value);
					break;

				case "System.UInt32":
					bw.Write((UInt32)value);
					break;

				case "System.Int64":
					bw.Write((Int64)value);
					break;

				case "System.UInt64":
					bw.Write((UInt64)value);
					break;

				case "System.Single":
					bw.Write((Single)value);
					break;

				case "System.Double":
					bw.Write((Double)value);
					break;

				case "System.Decimal":
					bw.Write((Decimal)value);
					break;

				case "System.String":
					bw.Write((String)value);
					break;

				default:
					bw.Write(Serialize(value).ToArray());
					break;
			}
		}

		return ms;
	}

	// object mem serialize
	public static object Deserialize(System.IO.MemoryStream stream, Int64 offset, Type type)
	{
		System.IO.BinaryReader br = new System.IO.BinaryReader(stream);
		br.BaseStream.Position = offset;

		object result = Activator.CreateInstance(type);

		System.Reflection.FieldInfo[] fields = result.GetType().GetFields(
			BindingFlags.Instance |
			BindingFlags.NonPublic |
			BindingFlags.Public);

		Array.Sort(fields, (a, b) =>
		{
			return a.Name.CompareTo(b.Name);
		});

		foreach (System.Reflection.FieldInfo field in fields)
		{
			Type fieldType = field.FieldType;
			object value = null;
			switch (fieldType.FullName)
			{
				case "System.Boolean":
					value = br.ReadBoolean();
					break;

				case "System.Char":
					value = br.ReadChar();
					break;

				case "System.Byte":
					value = br.ReadByte();
					break;

				case "System.SByte":
					value = br.ReadSByte();
					break;

				case "System.Int16":
					value = br.ReadInt16();
					break;

				case "System.UInt16":
					value = br.ReadUInt16();
					break;

				case "System.Int32":
					value = br.ReadInt32();
					break;

				case "System.UInt32":
					value = br.ReadUInt32();
					break;

				case "System.Int64":
					value = br.ReadInt64();
					break;

				case "System.UInt64":
					value = br.ReadUInt64();
					break;

				case "System.Single":
					value = br.ReadSingle();
					break;

				case "System.Double":
					value = br.ReadDouble();
					break;

				case "System.Decimal":
					value = br.ReadDecimal();
					break;

				case "System.String":
					value = br.ReadString();
					break;

				default:
					// A nested value is read by a recursive call starting at the current position.
					// That call reads from the same stream, so this loop continues after the
					// nested bytes.
					value = Deserialize(stream, br.BaseStream.Position, fieldType);
					break;
			}

			field.SetValue(result, value);
		}

		return result;
	}

	// GameObject process
	// recursive method with interrupt mechanism
	public static void TraverseGameObject(GameObject root, ForeachMethod<GameObjectTraverseParam> onTraverse)
	{
		if (root == null)
		{
			return;
		}
		// user operation
		if (onTraverse != null)
		{
			GameObjectTraverseParam param = new GameObjectTraverseParam();
			param.CurrentGameObject = root;
			onTraverse(param);
			if (!param.Continuative)
			{
				return;
			}
		}
		foreach (Transform trans in root.transform)
		{
			TraverseGameObject(trans.gameObject, onTraverse);
		}
	}

	/// <summary>
	/// FindObjectsOfType returns only active loaded objects, unlike ForEachComponentInChildren,
	/// which also includes inactive children.
	/// </summary>
	public static void ForEachObjectInHierarchy<T>(ForeachMethod<T> func) where T : UnityEngine.Object
	{
		if (func == null)
		{
			return;
		}
		T[] objectArr = UnityEngine.Object.FindObjectsOfType<T>();
		foreach (T obj in objectArr)
		{
			func(obj);
		}
	}

	public static void ForEachComponentInChildren<T>(GameObject root, ForeachMethod<T> func) where T : Component
	{
		if (root == null || func == null)
		{
			return;
		}
		T[] componentsList = root.GetComponentsInChildren<T>(true);
		foreach (T comp in componentsList)
		{
			func(comp);
		}
	}

	/// <summary>
	/// The callback never clears Continuative, so the layer reaches root and every descendant.
	/// </summary>
	public static void SetLayerRecursively(GameObject root, string layerName)
	{
		TraverseGameObject(root, (GameObjectTraverseParam param) =>
		{
			param.CurrentGameObject.layer = LayerMask.NameToLayer(layerName);
		});
	}

	/// <summary>
	/// Only Renderer.enabled changes, not whether the objects are active, and inactive children are
	/// included.
	/// </summary>
	public static void SetVisibleRecursively(GameObject root, bool visible)
	{
		ForEachComponentInChildren<Renderer>(root, (r) =>
		{
			r.enabled = visible;
		});
	}

	/// <summary>
	/// Checks direct children only; the recursive overloads below build their deeper search on
	/// this.
	/// </summary>
	public static GameObject FindGameObjectInChildren(GameObject root, int instanceId)
	{
		if (root == null)
		{
			return null;
		}
		foreach (Transform t in root.transform)
		{
			if (t.gameObject.GetInstanceID() == instanceId)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	//查找根节点根下挂载的子节点，无法查找孙子节点
	public static GameObject FindGameObjectInChildren(GameObject root, string name)
	{
		if (root == null)
		{
			return null;
		}
		foreach (Transform t in root.transform)
		{
			if (t.name == name)
			{
				return t.gameObject;
			}
		}
		return null;
	}


	//遍历-查找-子节点-根据ID
	public static GameObject FindGameObjectInChildrenRecursively(GameObject root, int instanceId)
	{
		if (root == null)
		{
			return null;
		}
		GameObject go = FindGameObjectInChildren(root, instanceId);
		if (go != null)
		{
			return go;
		}
		foreach (Transform t in root.transform)
		{
			go = FindGameObjectInChildrenRecursively(t.gameObject, instanceId);
			if (go != null)
			{
				return go;
			}
		}
		return null;
	}


	//遍历-查找-子节点-根据name 子节点的名字
	public static GameObject FindGameObjectInChildrenRecursively(GameObject root, string name)
	{
		if (root == null)
		{
			return null;
		}
		//首先查找根节点根下挂载的子节点，无法查找孙子节点
		GameObject go = FindGameObjectInChildren(root, name);
		if (go != null)
		{
			return go;
		}
		//如果根节点下没找到，就在节点的子节点中再次寻找他的孙子节点，一层层往下找
		foreach (Transform t in root.transform)
		{
			go = FindGameObjectInChildrenRecursively(t.gameObject, name);
			if (go != null)
			{
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// Without a root, this searches active objects in the scene with GameObject.Find and creates a
	/// top-level object if none matches. With a root, only direct children are checked, and a new
	/// child is placed at the parent's origin with identity rotation and unit scale.
	/// </summary>
	public static GameObject FindOrCreateGameObject(GameObject root, string name)
	{
		GameObject go = null;
		if (root == null)
		{
			go = GameObject.Find(name);
			if (go == null)
			{
				go = new GameObject(name);
			}
		}
		else
		{
			go = XUtility.FindGameObjectInChildren(root, name);
			if (go == null)
			{
				go = new GameObject(name);
				go.transform.parent = root.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
			}
		}

		return go;
	}

	// component process
	public static T FindOrCreateComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		return comp;
	}

	public static T FindOrCreateComponent<T>(Component thisComp) where T : Component
	{
		T comp = thisComp.GetComponent<T>();
		if (comp == null)
		{
			comp = thisComp.gameObject.AddComponent<T>();
		}
		return comp;
	}

	// Transform
	public static List<Transform> FindAllChildren(Transform root)
	{
		List<Transform> result = new List<Transform>();
		if (root == null)
		{
			return result;
		}
		result.Add(root);
		foreach (Transform trans in root.transform)
		{
			List<Transform> childList = FindAllChildren(trans);
			foreach (Transform child in childList)
			{
				result.Add(child);
			}
		}
		return result;
	}

	// Nethod process
	public static List<T> GetComponentsInChildren<T>(GameObject obj) where T : Component
	{
		List<T> list = new List<T>();
		for (int i = 0; i < obj.transform.childCount; ++i)
		{
			Transform child = obj.transform.GetChild(i);
			list.Add(child.GetComponent<T>());
		}
		return list;
	}

	/// <summary>
	/// Converts a pixel rectangle, with area.y measured from the top of the image, into normalized
	/// coordinates measured from the bottom, which is why y uses the area's bottom edge. Example:
	/// on a 256x256 texture, area (0, 0, 64, 32) gives x 0, y 1 - 32/256 = 0.875, width 0.25 and
	/// height 0.125.
	/// </summary>
	public static Rect ComputeTextureCoordByArea(Texture2D image, Rect area)
	{
		return new Rect
		{
			x = (area.x + 0) / image.width,
			y = 1 - (area.y + area.height) / image.height,
			width = (area.width + 0) / image.width,
			height = (area.height + 0) / image.height,
		};
	}

	/// <summary>
	/// Vertices are assigned before triangles because Unity checks triangle indices against the
	/// current vertex count. The uv and normals arrays need one entry per vertex.
	/// </summary>
	public static Mesh CreateMesh(Vector3[] vertices, int[] triangles, Vector2[] uv, Vector3[] normals)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		mesh.normals = normals;
		return mesh;
	}

	// Bezier
	public static Vector3 Draw3PointBezier(Vector3 p0, Vector3 p1, Vector3 p2, float elapse)
	{
		return (p0) * (1 - elapse) * (1 - elapse) +
				2 * (p1) * elapse * (1 - elapse) +
				(p2) * elapse * elapse;
	}

	/// <summary>
	/// The cubic form of the same curve; at elapse 0.5 the four weights are 0.125, 0.375, 0.375 and
	/// 0.125.
	/// </summary>
	public static Vector3 Draw4PointBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float elapse)
	{
		return (p0) * (1 - elapse) * (1 - elapse) * (1 - elapse) +
				3 * (p1) * elapse * (1 - elapse) * (1 - elapse) +
				3 * (p2) * elapse * elapse * (1 - elapse) +
				(p3) * elapse * elapse * elapse;
	}

	/// <summary>
	/// Returns the GameObject owning the first collider the ray hits, or null when it hits nothing.
	/// </summary>
	public static GameObject PickOne(Ray ray)
	{
		GameObject choosed = null;
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			choosed = hit.collider.gameObject;
		}
		return choosed;
	}

	/// <summary>
	/// When the ray runs parallel to the plane or points away from it, this returns the ray origin
	/// at the camera instead of a point on the plane.
	/// </summary>
	public static Vector3 ScreenToPlanePoint(Camera camera, Plane plane, Vector3 point)
	{
		Ray ray = camera.ScreenPointToRay(point);
		float enter = 0.0f;
		if (plane.Raycast(ray, out enter))
		{
			return ray.GetPoint(enter);
		}
		return ray.origin;
	}

	/// <summary>
	/// Removes one trailing "(Clone)", the suffix Unity adds to instantiated names, and then trims,
	/// so both "Hero(Clone)" and "Hero (Clone)" give "Hero".
	/// </summary>
	public static String CutNameCloneMark(String animPre)
	{
		if (animPre.EndsWith("(Clone)"))
		{
			animPre = animPre.Substring(0, animPre.Length - "(Clone)".Length);
		}
		animPre = animPre.Trim();
		return animPre;
	}

	/// <summary>
	/// Each item goes through Convert.ChangeType, so for example boxed doubles 1.0 and 2.0 become 1
	/// and 2 in a List&lt;int&gt;. A null list gives an empty list.
	/// </summary>
	public static List<T> ConvertListItems<T>(IList src)
	{
		List<T> result = new List<T>();
		if (src != null)
		{
			for (int i = 0; i < src.Count; ++i)
			{
				result.Add((T)Convert.ChangeType(src[i], typeof(T)));
			}
		}
		return result;
	}
}
