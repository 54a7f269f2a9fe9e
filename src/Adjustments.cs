/*
 * Keeps an ordered list of named integer parameters, each with a range, a step, a flag and a
 * default value. A parameter's index is the list count at the moment it is added, so indexes run
 * 0, 1, 2 in order of adding. Callers add entries through either AddParameter overload and read
 * them back through the parameter property as untyped objects that must be cast to Parameter.
 */
namespace ViewCreatorPro
{
    using System;
    using System.Collections;

    public class Parameter
    {
        public int p_DefaultValue;
        public int p_Flag;
        public int p_Index;
        public int p_Max;
        public int p_Min;
        public string p_Name;
        public int p_Step;
        public int p_Value;

        public Parameter()
        {
        }

        /// <summary>
        /// Overwrites only the range, step, default and flag; name, index and current value keep
        /// whatever they held before.
        /// </summary>
        public void Set_Parameter(int min, int max, int step, int defaultvalue, int flag)
        {
            this.p_Min = min;
            this.p_Max = max;
            this.p_Step = step;
            this.p_DefaultValue = defaultvalue;
            this.p_Flag = flag;
        }
    }

    public class Adjustments
    {
        private ArrayList m_Parameter = new ArrayList();

        public Adjustments()
        {
        }

        public void AddParameter(string name, int defaultvalue, int min, int max, int step, int flag)
        {
            Parameter newParameter = new Parameter();
            newParameter.p_Index = this.m_Parameter.Count;
            newParameter.p_Name = name;
            newParameter.p_DefaultValue = defaultvalue;
            // A newly added parameter starts with its current value equal to its default.
            newParameter.p_Value = newParameter.p_DefaultValue;
            newParameter.p_Min = min;
            newParameter.p_Max = max;
            newParameter.p_Step = step;
            newParameter.p_Flag = flag;
            this.m_Parameter.Add(newParameter);
        }

        /// <summary>
        /// Name-only overload: default, value, range, step and flag all stay at the int default of
        /// zero.
        /// </summary>
        public void AddParameter(string name)
        {
            Parameter newParameter = new Parameter {
                p_Index = this.m_Parameter.Count,
                p_Name = name
            };
            this.m_Parameter.Add(newParameter);
        }

        /// <summary>
        /// Returns the list itself, not a copy, so changes made through it change this collection.
        /// </summary>
        public ArrayList parameter
        {
            get
            {
                return this.m_Parameter;
            }
        }
    }
}
