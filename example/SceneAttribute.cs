// Marks a public static void method of the Example assembly as the builder of a scene: Start.RegisterScenes registers it.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string name;
	public readonly int buildIndex;

	public SceneAttribute(string name, int buildIndex)
	{
		this.name = name;
		this.buildIndex = buildIndex;
	}
}
