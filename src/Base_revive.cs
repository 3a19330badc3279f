/*
 * Holds a row of id, param and instr, plus named integer constants from 1 to 5.
 */
using System;

[Serializable]
public class Base_revive
    {
        public const int SALE = 1; //出售
        public const int QUALITY = 2;//品质提升
        public const int EXP = 3;
        public const int SALE_RATIO = 4; //出售比率
		public const int OPEN_HEROLV = 5; // 重生等级开发

		public Base_revive()
		{}
		
		public int id{get;set;}
		public string param{get;set;}
        public int instr{get;set;}

		/// <summary>
		/// Splits param on ',' again on every read, with no caching, so it always reflects the
		/// current param.
		/// </summary>
		public string[] paramArr 
		{
			get{ return param.ToArray(',');}
		}
	}
