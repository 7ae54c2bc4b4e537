/*
 * Binds a UILabel to value change notifications: the extension methods wrap a label's GameObject
 * in an NGuiDataBindExt observer, optionally with a format string, and OnChanged writes each int
 * or string value it receives to the label's text after formatting.
 */
using System;
using System.Globalization;
using UnityEngine;


namespace NGuiDataBindExt
{
    public class NGuiDataBindExt :  IObservable
    {
        public GameObject targetGo;
        public string format=string.Empty;


        

        public NGuiDataBindExt()
        {

        }

        /// <summary>
        /// Only int and string values are rendered; any other type, or a value that formats to an
        /// empty string, leaves the label text unchanged.
        /// </summary>
        public void OnChanged(ContextInfo _contextInfo)
        {
            if (targetGo.GetComponent<UILabel>() != null)
            {
                string temp_string = string.Empty;
                if (_contextInfo.value is int)
                {
                    temp_string = GetStringFormat(((int)_contextInfo.value).ToString() , _contextInfo.value);
                }
                else if (_contextInfo.value is string)
                {
                    temp_string = GetStringFormat((string)_contextInfo.value , _contextInfo.value);
                }

                if (!string.IsNullOrEmpty(temp_string))
                {
                    targetGo.GetComponent<UILabel>().text = temp_string;
                }

            }
        }

        public string GetStringFormat(string _source , object _contextVlaue)
        {
            if(string.IsNullOrEmpty(format))
            {
                return _source;
            }

            string temp_result = _source;

            // Ints take the IFormattable route, so format is a .NET format specifier, e.g. "N0"
            // turns 1234 into "1,234" under an English culture; strings fall to String.Format, so
            // format needs a placeholder, e.g. "HP {0}" turns "50" into "HP 50".
            if (_contextVlaue is IFormattable)
            {
                temp_result = ((IFormattable)_contextVlaue).ToString(format, CultureInfo.CurrentCulture);
            }
            else
            {
                temp_result = String.Format(format, _source);
            }


            return temp_result; 
        }




    }






    //---------Extensions--------
    public static class UIWidget{
        public static IObservable AsObserable(this UILabel _source)
        {
            return new NGuiDataBindExt() { targetGo = _source.gameObject };
        }

        public static IObservable AsObserable(this UILabel _source , string _format)
        {
            return new NGuiDataBindExt() { targetGo = _source.gameObject , format = _format};
        }

    }



    




}
