/*
 * Holds one search condition in one of two forms. The first form is a field name, a field type, an
 * operator, a value and the joiner to the previous condition. The second form is a ready-made
 * condition text kept in FullCondition. Nothing here builds query text; the parts only sit in
 * properties, and every one can be changed after construction.
 */
using System;

namespace Nordator.Utilities
{
    // generic classes to help formatting search conditions
    public class SearchConditionItem
    {
        private string fullCond;

        eSearchFieldType _type;
        object _value;
        eSearchByOperator _operator;
        string _field;
        eSearchByOperator _defaultOperator;
        eSearchByConditionJoiner _joiner;

        public SearchConditionItem()
        {
            // This is the only constructor that sets Equal as the default operator without looking
            // at the field type; every other field keeps its default value.
            _defaultOperator = eSearchByOperator.Equal;
        }

        public SearchConditionItem(string fullCondition)
        {
            // Only FullCondition is set; type, field, operator and joiner stay at their enum
            // defaults.
            this.fullCond = fullCondition;
        }
        /// <summary>
        /// Chains to the full constructor with the AND joiner and Default as the default operator,
        /// and the full constructor then replaces that operator.
        /// </summary>
        public SearchConditionItem(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value)
            : this(_type, _field, _op, _value, eSearchByOperator.Default, eSearchByConditionJoiner.AND)
        {
        }

        public SearchConditionItem(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value, eSearchByOperator _defaultOperator)
            : this(_type, _field, _op, _value, _defaultOperator, eSearchByConditionJoiner.AND)
        {
        }
        public SearchConditionItem(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value, eSearchByConditionJoiner _joiner)
            : this(_type, _field, _op, _value, eSearchByOperator.Default, _joiner)
        {
        }

        public SearchConditionItem(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value, eSearchByOperator _defaultOperator, eSearchByConditionJoiner _joiner)
        {
            this._type = _type;
            this._field = _field;
            this._operator = _op;
            this._value = _value;
            this._defaultOperator = _defaultOperator;
            this._joiner = _joiner;
            // A Default _defaultOperator argument is replaced with a value derived from the field
            // type: Like for String fields and Equal for all others.
            if (_defaultOperator == eSearchByOperator.Default)
            {
                if (_type == eSearchFieldType.String)
                {
                    this._defaultOperator = eSearchByOperator.Like;
                }
                else
                {
                    this._defaultOperator = eSearchByOperator.Equal;
                }
            }
        }

        public object Value { get { return _value; } set { _value = value; } }
        public string Field { get { return _field; } set { _field = value; } }
        public eSearchByOperator Operator { get { return _operator; } set { _operator = value; } }
        public eSearchByOperator DefaultOperator { get { return _defaultOperator; } set { _defaultOperator = value; } }

        public eSearchFieldType Type { get { return _type; } set { _type = value; } }
        public eSearchByConditionJoiner Joiner { get { return _joiner; } set { _joiner = value; } }

        /// <summary>
        /// FullCondition is independent of the other fields; only the one-string constructor or
        /// this setter sets it.
        /// </summary>
        public string FullCondition { get { return fullCond; } set { fullCond = value; } }


    }
}
