/*
 * Builds text from an ordered list of items, each either a plain SentenceItem string or a nested
 * Sentence, and joins them only when Build is called. Each item carries the joiner that goes in
 * front of it. Build skips blank items, adds a joiner only when text already precedes, uses
 * LastSentenceJoiner in front of a final plain item, and then adds end punctuation and sentence
 * case on request. Nested sentences are built recursively without punctuation or casing and are
 * preceded by their own PreviousSentenceJoiner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Nordator.Utilities
{
    /// <summary>
    /// Strings can be concatenated several ways such as using the + opearator to combine
    /// the strings or using the StringBuilder class.
    /// 
    /// Because we want a simple nested string concatenation class, this was created. 
    /// among others the main advantage of this class is its simple use, converting
    /// several existing string concatenations into only a few lines, 
    /// using a single string or SentenceItem class.
    /// 
    /// It has a very efficient performance also, because concatenation is deferred to just before
    /// the final text is nneded (output) by calling the Build() method.
    /// No case or unicode dipendent string concatenation is required.
    /// 
    /// The Sentence Class accepts nested classes of the same type and also single text items.
    /// </summary>
    public class Sentence
    {
        /// <summary>
        /// Holds only Sentence and SentenceItem objects, in output order; the typed Add and Insert
        /// overloads are the only way items get in.
        /// </summary>
        private List<object> items = new List<object>();

        /// <summary>
        /// Copied into each item added by Add(string) or Insert(int, string). It is also the text
        /// placed before this sentence when it is nested in another sentence.
        /// </summary>
        public string PreviousSentenceJoiner = ", ";
        /// <summary>
        /// When set, replaces the joiner of the last item, but only if that item is a non-blank
        /// SentenceItem.
        /// </summary>
        public string LastSentenceJoiner;
        /// <summary>
        /// Appended by Build when addEndPonctuation is true, and its trailing space stays in the
        /// result.
        /// </summary>
        public string EndPonctuation = ". ";
        
        /// <summary>
        /// empty constructor with default values
        /// </summary>
        public Sentence()
        {

        }

        /// <summary>
        /// Creates a Sentence from the initial string
        /// </summary>
        /// <param name="value"></param>
        public Sentence(string value)
        {
            Add(value);
        }

        /// <summary>
        /// Creates a Sentence from the initial string but also sets the 
        /// PreviousSentenceJoiner property similar to the prevSentJoiner parameter
        /// </summary>
        /// <param name="value"></param>
        public Sentence(string value, string prevSentJoiner)
        {
            // Set before Add so that the first item copies this joiner rather than the default.
            this.PreviousSentenceJoiner = prevSentJoiner;
            this.Add(value);
        }
        /// <summary>
        /// Builds the sentence taking into account all nested classes, 
        /// using default values for addEndPonctuation and sentenceCase formatting
        /// </summary>
        /// <returns></returns>
        public string Build()
        {
            return Build(true, true);
        }

        /// <summary>
        /// Builds the sentence taking into account all nested classes, 
        /// the addEndPonctuation parameter indicates if EndPonctuation should be appended or not
        /// and sentenceCase indicates if the resulting string should be formated.
        /// Only the first letter is to Upper and the rest are coverted to lowercase.
        /// </summary>
        /// <returns></returns>
        public string Build(bool addEndPonctuation, bool sentenceCase)
        {
            string outVal = "";
            for (var i = 0; i < items.Count; i++)
            {
                // A nested sentence's joiner is added whenever it is not the first item. This
                // happens even if everything before it was blank and produced no text, and even if
                // its own built text is empty.
                if (items[i] is Sentence)
                {
                    var sent = items[i] as Sentence;
                    if (i > 0)
                        outVal += sent.PreviousSentenceJoiner;
                    // Nested text gets no end punctuation and no casing, so only the outermost
                    // Build formats the whole result, and it does so once.
                    outVal += sent.Build(false, false);
                }
                else if (items[i] is SentenceItem)
                {
                    var si = items[i] as SentenceItem;
                    // Null or whitespace-only values are skipped along with their joiner, so empty
                    // fields leave no doubled separators. If the last item is blank,
                    // LastSentenceJoiner is not used at all.
                    if (si.Value != null && si.Value.Trim().Length > 0)
                    {
                        // Example: items "red", "", "green", "blue" with joiner ", " and
                        // LastSentenceJoiner " and " give "red, green and blue". Build() then
                        // appends ". " and applies sentence case, giving "Red, green and blue. ".
                        if (outVal.Length > 0)
                            if(i == items.Count - 1 && this.LastSentenceJoiner != null)
                                outVal += this.LastSentenceJoiner;
                            else
                                outVal += si.PreviousSentenceJoiner;
                        outVal += si.Value;
                    }
                }

            }
            if (addEndPonctuation)
                outVal += EndPonctuation;
            // Sentence case lowercases everything after the first character, including names and
            // acronyms that came from nested items.
            if (sentenceCase)
                outVal = FormatSentenceCase(outVal);
            return outVal;
        }

        // Releases all items, but Previous sentence joiner and end ponctuation are
        // preserved
        public void ClearText()
        {
            items = new List<object>();            
        }
       
        #region Properties and functions
 
        /// <summary>
        /// Adds a nested sentence to the list of items
        /// </summary>
        /// <param name="item"></param>
        public void Add(Sentence item)
        {
            items.Add(item);
        }
        
        /// <summary>
        /// Adds a SentenceItem to the list of items
        /// </summary>
        /// <param name="item"></param>
        public void Add(SentenceItem item)
        {
            items.Add(item);
        }


        /// <summary>
        /// Convenience method, adds a new SentenceItem to the list of items
        /// </summary>
        /// <param name="value"></param>
        /// <param name="prevJoiner"></param>
        public void Add(string value, string prevJoiner)
        {
            Add(new SentenceItem(value, prevJoiner));
        }

        /// <summary>
        /// Convenience method. Adds a new SentenceItem to the list of items
        /// with the value passed as parameter and using the default value of PreviousSentenceJoiner property 
        /// as its own SentenceItem.PreviousSentenceJoiner property, which can be overriden separatelly
        /// </summary>
        /// <param name="value"></param>
        public void Add(string value)
        {
            // The joiner is copied at the time of the call, so changing PreviousSentenceJoiner
            // later does not alter items already added.
            Add(new SentenceItem(value, PreviousSentenceJoiner));
        }


        /// <summary>
        /// Gets the Item count for this sentence
        /// </summary>
        public int Count { get { return items.Count; } }


        /// <summary>
        /// Inserts a Sentence at the desired location in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, Sentence item)
        {
            // The index follows List.Insert rules: it must be from 0 to Count inclusive, otherwise
            // an ArgumentOutOfRangeException is thrown.
            items.Insert(index, item);
        }

        /// <summary>
        /// Inserts a SentenceItem at the desired location in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, SentenceItem item)
        {
            items.Insert(index, item);
        }

        /// <summary>
        /// Convenience method. Inserts a SentenceItem at the desired location in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <param name="prevJoiner"></param>
        public void Insert(int index, string value, string prevJoiner)
        {
            Insert(index, new SentenceItem(value, prevJoiner));
        }

        /// <summary>
        /// Convenience method. Inserts a SentenceItem at the desired location in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, string value)
        {
            Insert(index, new SentenceItem(value, PreviousSentenceJoiner));
        }

        #endregion
        /// <summary>
        /// Auxiliary method for formating strings with first letter in UpperCase (Capital) and the
        /// rest of the letters in lowercase.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FormatSentenceCase(string input)
        {
            // Null or empty input returns unchanged, which also keeps temp[0] from failing on an
            // empty string.
            if (string.IsNullOrEmpty(input))
                return input;
            // The whole string is lowercased with the current culture and then only the first
            // character is raised; for example, "hELLO World" becomes "Hello world".
            var temp = input.ToLower();
            return string.Concat(
                    temp[0].ToString().ToUpper(),
                    temp.Substring(1));
        }
        public static string FormatCapital1stLetters(string input, bool convertRestToLower = true)
        {
            if (string.IsNullOrEmpty(input))
                return input;
            // Lowercasing first matters because ToTitleCase leaves all-uppercase words unchanged.
            // "JOÃO SILVA" becomes "João Silva" only when convertRestToLower is true.
            return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(convertRestToLower
            ? input.ToLower()
                : input);
        }

       
    }

     /// <summary>
     /// One plain text piece of a Sentence, plus the joiner that Build places before it when
     /// earlier text exists. Both are public fields and may change after the item is added.
     /// </summary>
     public class SentenceItem
    {
         /// <summary>
        /// Constructs a new SentenceItem
         /// </summary>
         /// <param name="value"></param>
        public SentenceItem(string value)
        {
            // This constructor keeps the field's default joiner of a single space.
            this.Value = value;
        }
        /// <summary>
        /// Constructs a new SentenceItem setting the text for the item and the value used by
        /// Sentence.Build() to set the PreviousSentenceJoiner for this item
        /// </summary>
        /// <param name="value"></param>
        /// <param name="prevSentJoiner"></param>
        public SentenceItem(string value, string prevSentJoiner)
        {
            this.Value = value;
            this.PreviousSentenceJoiner = prevSentJoiner;
        }
        
        /// <summary>
        /// The value of this SentenceItem
        /// </summary>
        public string Value;

        // The joiner to be pre-appended to this SentenceItem when constructing
        // the whole Sentence. By default it's a single space.
        /// <summary>
        /// The overriden joiner for this SentenceItem. This will only be used
        /// if an appropriate Sentence.Build() method is actually called
        /// </summary>
        public string PreviousSentenceJoiner = " ";
    }
}
