/*
 * Quest states numbered 0 to 6, with QUEST_STATUS_NONE as the zero default.
 */
namespace Models
{
    public enum QuestStatus
    {
        QUEST_STATUS_NONE = 0,
        QUEST_STATUS_PREPARED = 1,
        QUEST_STATUS_INPROGRESS = 2,
        QUEST_STATUS_READY = 3,
        QUEST_STATUS_COMPLETED = 4,
        QUEST_STATUS_CANCELLED = 5,
        QUEST_STATUS_COOLDOWN = 6,
    }
}
