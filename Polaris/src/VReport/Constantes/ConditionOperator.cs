/*
 * Operators an ElementCondition can apply; Evaluate handles IsDifferent.
 */
namespace VReport.Constantes
{
	public enum ConditionOperator
	{
		IsDifferent
	}
}
