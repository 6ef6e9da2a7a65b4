using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and keeps the errors the game logs.
public abstract class EngineTest : IDisposable
{
	protected readonly List<string> Errors = new List<string>();

	protected EngineTest()
	{
		EngineStandIn.Reset();
		Application.logMessageReceived += (message, stack, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception) Errors.Add(message);
		};
	}

	public void Dispose() { EngineStandIn.Reset(); }

	// A scene object with one component, as a scene file would hold it.
	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	protected static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}
}
