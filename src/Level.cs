/*
 * Holds the progress record for one level: whether it is available, whether it is completed, its
 * star count, and whether it has been visited. The first three can only be changed through the
 * Update overloads. Each shorter overload leaves the fields it does not take unchanged.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class Level
{
    public List<int> transitions;

	private bool _available;
	private bool _completed;
	private int _stars;

	/// <summary>
	/// Unlike the other flags, visited is a public field, so it can also be written directly.
	/// </summary>
	public bool visited;

	public bool available
	{
		get { return _available; }
	}

	public bool completed
	{
		get { return _completed; }
	}

	public int stars
	{
		get { return _stars; }
	}

	public Level(bool available, bool completed, int stars, bool visited)
	{
		this.Update(available, completed, stars, visited);
	}

	public void Update(bool available, bool completed, int stars, bool visited)
	{
		this._available = available;
		this._completed = completed;
		this._stars = stars;
		this.visited = visited;
	}
	/// <summary>
	/// Leaves visited as it is.
	/// </summary>
	public void Update(bool available, bool completed, int stars)
	{
		this._available = available;
		this._completed = completed;
		this._stars = stars;
	}

	/// <summary>
	/// Leaves stars and visited as they are.
	/// </summary>
	public void Update(bool available, bool completed)
	{
		this._available = available;
		this._completed = completed;
	}

	/// <summary>
	/// Changes only availability.
	/// </summary>
	public void Update(bool available)
	{
		this._available = available;
	}
}
