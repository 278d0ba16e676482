/*
 * Plain holder of seven independent string values, each with its own getter and setter and no
 * validation.
 */
namespace App
{
    /// <summary>
    /// Slots are numbered rather than named, so callers must agree on which slot holds which value;
    /// nothing in this class links them.
    /// </summary>
    internal class ShapeData
    {
        /// <summary>
        /// All seven fields start as null, and getters return them unchanged, so callers must
        /// handle null for any slot never set.
        /// </summary>
        private string _value1;
        private string _value2;
        private string _value3;
        private string _value4;
        private string _value5;
        private string _value6;
        private string _value7;

        public string GetValue1()
        {
            return _value1;
        }

        /// <summary>
        /// Setters overwrite without checks: null or empty strings are stored as given, and a later
        /// call replaces the earlier value.
        /// </summary>
        public void SetValue1(string value)
        {
            _value1 = value;
        }

        public string GetValue2()
        {
            return _value2;
        }

        public void SetValue2(string value)
        {
            _value2 = value;
        }

        public string GetValue3()
        {
            return _value3;
        }

        public void SetValue3(string value)
        {
            _value3 = value;
        }

        public string GetValue4()
        {
            return _value4;
        }

        public void SetValue4(string value)
        {
            _value4 = value;
        }

        public string GetValue5()
        {
            return _value5;
        }

        public void SetValue5(string value)
        {
            _value5 = value;
        }

        public string GetValue6()
        {
            return _value6;
        }

        public void SetValue6(string value)
        {
            _value6 = value;
        }

        public string GetValue7()
        {
            return _value7;
        }

        public void SetValue7(string value)
        {
            _value7 = value;
        }
    }
}
