/*
 * Serializable record of two public strings: a name and an id.
 */
using System;

[Serializable]
public class FacebookFriend
{
    public string name;
    public string id;
}
