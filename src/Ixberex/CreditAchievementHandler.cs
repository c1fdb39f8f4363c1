/*
 * Empty class marked obsolete; CreditTaskHandler is the replacement to use.
 */
using System;

namespace Ixberex
{
    [Obsolete("Use CreditTaskHandler instead.")]
	public class CreditAchievementHandler
	{
		
	}
}
