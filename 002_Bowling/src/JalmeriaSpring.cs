/*
 * Builds user-profile update records for the gender, name and notifications-enabled attributes.
 * Each WithValue wraps the attribute name, the operation string and an argument array in a
 * YandexAppMetricaUserProfileUpdate, and each WithValueReset passes an empty array instead.
 * YandexAppMetricaUserProfile collects these updates in order; Apply and ApplyFromArray append to
 * the list and return the same profile, so calls can be chained.
 */
using System.Collections.Generic;

public class YandexAppMetricaGenderAttribute
{
    private const string AttributeName = "gender";

    public YandexAppMetricaUserProfileUpdate WithValue(YandexAppMetricaGenderAttribute.Gender value)
    {
        // The enum is sent as its name text, for example "MALE".
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValue", null, new object[] { value.ToString() });
    }

    public YandexAppMetricaUserProfileUpdate WithValueReset()
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValueReset", null, new object[0]);
    }

    public enum Gender
    {
        MALE,
        FEMALE,
        OTHER
    }
}
public class YandexAppMetricaNameAttribute
{
    private const string AttributeName = "name";

    public YandexAppMetricaUserProfileUpdate WithValue(string value)
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValue", null, new object[] { value });
    }

    public YandexAppMetricaUserProfileUpdate WithValueReset()
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValueReset", null, new object[0]);
    }
}
public class YandexAppMetricaNotificationsEnabledAttribute
{
    private const string AttributeName = "notificationsEnabled";

    public YandexAppMetricaUserProfileUpdate WithValue(bool value)
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValue", null, new object[] { value });
    }

    public YandexAppMetricaUserProfileUpdate WithValueReset()
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValueReset", null, new object[0]);
    }
}
public class YandexAppMetricaUserProfile
{
    private readonly List<YandexAppMetricaUserProfileUpdate> Updates = new List<YandexAppMetricaUserProfileUpdate>();

    public List<YandexAppMetricaUserProfileUpdate> GetUserProfileUpdates()
    {
        // The profile returns a copy, so callers that change the returned list do not alter the
        // stored updates.
        return new List<YandexAppMetricaUserProfileUpdate>(Updates);
    }

    public YandexAppMetricaUserProfile Apply(YandexAppMetricaUserProfileUpdate update)
    {
        Updates.Add(update);
        return this;
    }

    public YandexAppMetricaUserProfile ApplyFromArray(List<YandexAppMetricaUserProfileUpdate> updates)
    {
        // AddRange appends in the given order and throws ArgumentNullException on a null list.
        Updates.AddRange(updates);
        return this;
    }
}
