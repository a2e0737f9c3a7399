/*
 * Holds one achievement: its name, the Property conditions it tracks, a gift key and gift count
 * string, and an ID, all set once by the constructor. Progress averages the properties' progress
 * and caps it at 1. The unlocked flag can only be turned on, through SetUnloked.
 */
using System.Collections.Generic;

public class Achivment
{
    #region Fields
    private bool m_unlocked;
    #endregion
    
    public Achivment (string name, List<Property> prop, string keyGift, string countGift, int id)
    {
        Name = name;
		Properties = prop;
        KeyInapp = keyGift;
		this.countGift = countGift;
		ID = id;
    }

    #region public Fields
    public string Name
    {
        get;
        private set;
    }

    public List <Property> Properties
    {
        get;
        private set;
    }
    public string KeyInapp
    {
        get;
        private set;
    }

	public string countGift {
		get;
		private set;
	}

    public bool unlocked
    {
        get
        {
            return m_unlocked;
        }
    }

	public int ID {
		get;
		private set;
	}
    #endregion
    #region Methods

    public float Progress ()
    {
        float progress = 0;
        for (int i = 0; i < Properties.Count; i++)
        {
            progress += Properties [i].Progress ();
        }
        // The sum is divided by the property count. For example, properties at 0.5 and 1.5 sum to
        // 2.0 and average 1.0. The cap below keeps one over-full property from pushing the result
        // past 1.
        progress /= Properties.Count;


        return progress > 1 ? 1 : progress;
    }

    public void SetUnloked()
    {
        m_unlocked = true;
    }
    #endregion
}
