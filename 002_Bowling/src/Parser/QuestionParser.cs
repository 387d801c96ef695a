/*
 * Builds mdl_Question objects from XML text: each question element gives id, group and answer type
 * attributes, and its child nodes give the per-locale texts in order. The document and result list
 * are static fields shared by the helper methods, so GetQuestions must not run concurrently with
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Models;

namespace Parser {
    public static class QuestionParser {
        private static XmlDocument _questionsXml;
        private static List<mdl_Question> _tempQuestionsList;

        /// <summary>
        /// LoadXml is outside the try, so malformed XML throws to the caller; with XmlResolver null
        /// no external resources are resolved. A failure while parsing questions is only logged,
        /// and the returned list then holds the questions parsed before it.
        /// </summary>
        public static List<mdl_Question> GetQuestions(string data) {
            _tempQuestionsList = new List<mdl_Question>();
            _questionsXml = new XmlDocument();
            _questionsXml.XmlResolver = null;
            _questionsXml.LoadXml(data);

            try {
                ParseItems();
                Loger.Log("Parse Questions Complit");
            } catch {
                Loger.Log("Parse Questions ERROR");
            }

            return _tempQuestionsList;

        }

        private static void ParseItems() {
            XmlNodeList nodes = _questionsXml.GetElementsByTagName("question");

            var count = nodes.Count;

            for( int i = 0; i < count; i++ ) {
                ParseQuestions( nodes[ i ] );
            }

           
        }

        private static void ParseQuestions(XmlNode xmlNode) {
            if( xmlNode.Attributes == null ) {
                return;
            }
            // A missing qid, group or at attribute, or a non-numeric value, throws here and ends
            // parsing.
            mdl_Question q = new mdl_Question( int.Parse( xmlNode.Attributes[ "qid" ].Value ),
                int.Parse(xmlNode.Attributes["group"].Value ),
                (AnswerType)int.Parse(xmlNode.Attributes["at"].Value ),
                GetLocale(xmlNode));
            _tempQuestionsList.Add( q );
        }

        /// <summary>
        /// The child order defines the locale index that GetQuestionByLocale uses.
        /// </summary>
        private static List<string> GetLocale(XmlNode xmlNode) {

            List<string> l = new List<string>();
            XmlNodeList nodes = xmlNode.ChildNodes;

            if ( nodes.Count <= 0 ) {
                return l;
            }

            for ( int i = 0; i < nodes.Count; i++ ) {
                l.Add( nodes[ i ].InnerText );
            }

            return l;
        }
    }

    
}
