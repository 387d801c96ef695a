/*
 * Global static map of emoji categories by int key, null until assigned.
 */
using System.Collections.Generic;
using Models;
using Managers;

namespace Parser {
    public class EmojiParser {
        public static Dictionary<int, mdl_Emoji_Category> emoji;
    }
}
