/*
 * Keeps the player's purchased services in a static list with a separately tracked count,
 * persisted in CrossPrefs as "subscription_count" plus per-index "subscription_<i>_…" keys. An
 * OfferType.Count entry is valid while uses remain, and an OfferType.Subscription entry is valid
 * until countLeft days after its start. loadSubscriptions reads the list and immediately drops
 * invalid entries, rewriting the rest from index 0. addSubscription adds to an existing entry with
 * the same offer and service, or creates one, and keeps the change in memory until a save.
 */
using System;
using System.Collections.Generic;


public class Subscription
{
	public OfferType type;
	public ServiceType actionType;
	public int countLeft; 		// days, games
	public DateTime start; 		// start of action

	public Subscription()
	{
	}
	#region attributes

	public static List<Subscription> Subscriptions{
		get {
			// null until loadSubscriptions or addSubscription has run.
			return subscriptions;
		}
	}
	#endregion

	public int getDaysLeft()
	{
		TimeSpan daysLeft = start.AddDays(countLeft) - DateTime.Now;
		// TimeSpan.Days truncates toward zero, so 29.6 days left gives 29 and less than a day
		// gives 0.
		return daysLeft.Days;
	}

	public void saveState(String val)
	{
		CrossPrefs.SetInt(val + "_type", (int)type);
		CrossPrefs.SetInt(val + "_actionType", (int)actionType);
		CrossPrefs.SetInt(val + "_countLeft", countLeft);
		// ToBinary keeps the DateTime's kind along with its ticks; loadState parses it back, so
		// the start key must exist, because an empty string makes Int64.Parse throw.
		CrossPrefs.SetString(val + "_startTime", start.ToBinary().ToString());
	}

	public void loadState(string val)
	{
		type = (OfferType)CrossPrefs.GetInt(val + "_type", -1);
		actionType = (ServiceType)CrossPrefs.GetInt(val + "_actionType", -1);
		countLeft = CrossPrefs.GetInt(val + "_countLeft", -1);
		string time = CrossPrefs.GetString(val + "_startTime", string.Empty);
		start = DateTime.FromBinary(Int64.Parse(time));
	}

	public bool isValid()
	{

		switch(type)
		{
			case OfferType.Count:
				if(countLeft>0)
					return true;
				else return false;
			case OfferType.Subscription:
				DateTime dt = start.AddDays(countLeft);
				if(dt>DateTime.Now)
					return true;
				else return false;
		}

		return false;
	}

	public static void updateSubscriptions()
	{
		List <Subscription> toRemoveList = new List<Subscription>();
		foreach(Subscription s in subscriptions)
		{
			if(!s.isValid())
			{
				toRemoveList.Add(s);
			}
		}

		foreach(Subscription s in toRemoveList)
		{
			subscriptions.Remove(s);
			// The count is decremented with each removal so it keeps matching the list length that
			// the index loops rely on.
			subscriptionCount--;
		}

		// Saving from index 0 compacts the remaining entries; keys above the new count stay stored
		// but are never read.
		saveSubscriptions();


	}

	public static void loadSubscriptions()
	{
		subscriptions = new List<Subscription>();
		subscriptionCount = CrossPrefs.GetInt("subscription_count", 0);
		for(int i=0; i < subscriptionCount; i++)
		{
			Subscription s = new Subscription();
			s.loadState("subscription_" + i);
			subscriptions.Add(s);
		}

		updateSubscriptions();
	}

	public static void saveSubscriptions()
	{
		CrossPrefs.SetInt("subscription_count", subscriptionCount);
		for(int i=0; i < subscriptionCount; i++)
		{
			subscriptions[i].saveState("subscription_" + i);
		}
	}

	public static Subscription getSubscription(OfferType type, ServiceType actionType)
	{
		for(int i=0; i < subscriptionCount; i++)
		{
			Subscription sub = subscriptions[i];
			if(sub.type == type && sub.actionType == actionType)
			{
				return sub;
			}
		}

		return null;
	}

	public static Subscription getSubscription(ServiceType actionType)
	{
		List<Subscription> client_subscription = new List<Subscription>();
		for(int i=0; i < subscriptionCount; i++)
		{
			Subscription sub = subscriptions[i];
			if(sub.actionType == actionType)
			{
				client_subscription.Add(sub);
			}
		}

		int count = client_subscription.Count;
		if(count == 0)
		{
			return null;
		}

		foreach(Subscription s in client_subscription)
		{
			// A time-based entry is preferred; otherwise the first count entry for that service is
			// returned.
			if(s.type == OfferType.Subscription)
			{
				return s;
			}
		}

		return client_subscription[0];
	}

	public static Subscription addSubscription(ServiceDescription desc)
	{
		Subscription sn = null;

		if(subscriptions ==null)
			loadSubscriptions();

		sn = getSubscription(desc.offerType, desc.serviceType);
		if(sn==null)
		{
			sn = new Subscription();
			sn.type = desc.offerType;
			sn.actionType = desc.serviceType;
			// A new entry starts at 0 and gets desc.count below. An existing time-based entry adds
			// days to its original start, so buying 30 days on day 10 of a 30-day plan leaves 50
			// days.
			sn.countLeft = 0;
			sn.start = DateTime.Now;

			subscriptions.Add(sn);
			subscriptionCount++;

		}
		sn.countLeft += desc.count;
		return sn;
	}

	private static List<Subscription> subscriptions = null;

	private static int subscriptionCount = 0;
}


[Serializable]
public class ServiceDescription
{
	public const string keyPrefix = "ServiceName";
	public int id;
	public ServiceType serviceType;
	public OfferType offerType;
	public string price;
	public int count;

	public ServiceDescription()
	{
	}

	#region Attributes

    public string name
    {
		get
		{
		 	return SpriteTextHelper.GetTextFromXMLByKey(keyPrefix + id.ToString());
		}
    }
    #endregion

	public int getPrice()
	{
		// Uppercasing lets "coins" in any case be stripped: "150 coins" leaves "150 ", which
		// int.Parse accepts with its trailing space.
		return int.Parse(price.ToUpper().Replace("COINS", string.Empty));
	}
}
