/*
 * Pairs a Base_plan with a callback to run for it.
 */
using System;

public class ActivTurnDiscVo
{
		public Base_plan bp;
		public Action callBack;
}
