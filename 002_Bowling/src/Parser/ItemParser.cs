/*
 * Declares an empty class with no members or behavior.
 */
namespace Parser {
    public class ItemParser {
    }
}
