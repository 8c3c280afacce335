// Stand-in for Firebase Analytics: prints each logged event with its parameters.
using System;
using System.Globalization;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly string Text;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Text = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Text = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Text = parameterValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Nothing is sent to Firebase here; each event only becomes one console line.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = "Firebase: " + name;
            if (parameters != null)
            {
                foreach (Parameter parameter in parameters)
                {
                    line += " " + parameter.Name + "=" + parameter.Text;
                }
            }
            Console.WriteLine(line);
        }
    }
}
