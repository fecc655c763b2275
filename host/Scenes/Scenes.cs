using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Marks a layout method of Scenes with the name of the scene it lays out.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string Name;

	public SceneAttribute(string strName)
	{
		Name = strName;
	}
}

/// <summary>
/// The scene table: each scene of the game laid out in code with the game's own classes, its inspector fields
/// set as the scene would set them (placeholders stand in for art). One file a scene.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		foreach (MethodInfo method in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
		{
			SceneAttribute scene = method.GetCustomAttribute<SceneAttribute>();
			if (scene != null)
			{
				Engine.Scenes[scene.Name] = (Action)Delegate.CreateDelegate(typeof(Action), method);
			}
		}
		RegisterStages();
	}

	/// <summary>
	/// A new object under a parent, at a local position.
	/// </summary>
	public static GameObject Make(string strName, GameObject goParent, Vector3 vLocalPos)
	{
		GameObject go = new GameObject(strName);
		if (goParent != null)
		{
			go.transform.parent = goParent.transform;
		}
		go.transform.localPosition = vLocalPos;
		return go;
	}

	/// <summary>
	/// A tappable, drawn object: a box collider of the given size and a renderer with its own material.
	/// </summary>
	public static GameObject MakeButton(string strName, GameObject goParent, Vector3 vLocalPos, Vector3 vSize)
	{
		GameObject go = Make(strName, goParent, vLocalPos);
		go.AddComponent<BoxCollider>().size = vSize;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		go.layer = goParent != null ? goParent.layer : 0;
		return go;
	}

	public static TextMesh MakeText(string strName, GameObject goParent, Vector3 vLocalPos, string strText)
	{
		GameObject go = Make(strName, goParent, vLocalPos);
		go.layer = goParent != null ? goParent.layer : 0;
		TextMesh coText = go.AddComponent<TextMesh>();
		coText.text = strText;
		return coText;
	}
}
