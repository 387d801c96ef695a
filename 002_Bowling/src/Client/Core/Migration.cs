/*
 * Reports data migration by logging the DATA_VERSION constant; TryMakeMigration changes no data.
 */
namespace Client.Core
{
    public class Migration
    {
        private const int DATA_VERSION = 0;

        public Migration()
        {
        }

        public void TryMakeMigration()
        {
            Logger.Global.LogInfo("Data migration complete. Data version = " + DATA_VERSION);
        }
    }
}
