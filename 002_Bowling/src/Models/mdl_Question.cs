/*
 * A question with id, group, answer type and one text per locale, looked up by locale.
 */
using System.Collections.Generic;

namespace Models {
    public class mdl_Question {
        /// <summary>
        /// Copies lq into a new list, so later changes to the caller's list do not affect the
        /// question.
        /// </summary>
        public mdl_Question(int i, int gid, AnswerType at, List<string> lq) {
            ID = i;
            GroupID = gid;
            answerType = at;
            locale_questions = new List<string>(lq);
        }

        public int ID { get; private set; }
        public int GroupID { get; private set; }
        public AnswerType answerType { get; private set; }
        private List<string> locale_questions;

        /// <summary>
        /// Uses the locale's numeric value as the list index; with two texts, a locale value of 2
        /// or a negative value gets the error text naming the locale.
        /// </summary>
        public string GetQuestionByLocale(LOCALE_DATA ld) {
            if (locale_questions != null && (int)ld >= 0 && locale_questions.Count > (int)ld) {
                return locale_questions[(int)ld];
            }
            return "NO LOCALE STRING, ERROR LOCALE = " + ld;
        }
    }
}
