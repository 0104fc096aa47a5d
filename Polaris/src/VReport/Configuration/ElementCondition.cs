/*
 * A condition a report level tests on each group. When inactive it always passes; otherwise both
 * operands are resolved through the caller's function and compared, as numbers when both parse and
 * as invariant text otherwise.
 */
using System;
using System.Globalization;
using VReport.Constantes;

namespace VReport.Configuration
{
	public class ElementCondition
	{
		public bool IsActive { get; set; }
		public ConditionOperator Operator { get; set; }
		public string Operand1 { get; set; }
		public string Operand2 { get; set; }

		// Resolve donne la valeur d'un opérande "{CODE}", ou l'opérande lui-même s'il n'est pas un code
		public bool Evaluate(Func<string, object> Resolve)
		{
			if(!IsActive)
				return true;

			object value1 = Resolve(Operand1);
			object value2 = Resolve(Operand2);
			switch(Operator)
			{
				case ConditionOperator.IsDifferent:
					return !AreEqual(value1, value2);
				default:
					// Only IsDifferent is handled; any other operator throws.
					throw new NotSupportedException();
			}
		}

		private static bool AreEqual(object Value1, object Value2)
		{
			string text1 = Convert.ToString(Value1, CultureInfo.InvariantCulture);
			string text2 = Convert.ToString(Value2, CultureInfo.InvariantCulture);
			decimal number1, number2;
			// Both must parse for a numeric compare: "1.50" and "1.5" are equal, while "1.5" and
			// "abc" are compared as text and differ.
			if(decimal.TryParse(text1, NumberStyles.Number, CultureInfo.InvariantCulture, out number1)
				&& decimal.TryParse(text2, NumberStyles.Number, CultureInfo.InvariantCulture, out number2))
				return number1 == number2;
			return text1 == text2;
		}
	}
}
