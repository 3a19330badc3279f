/*
 * Holds the ordered item ids that CardDrawBoxController cycles through. It starts empty.
 */
using System.Collections.Generic;

public class CardDrawBoxVo
{
	public List<string> dataList = new List<string>();

	public CardDrawBoxVo()
	{
	}
}
