using System;
    /// <summary>
    /// 获取表中所有数据的count(*)值
    /// </summary>
    public class Base_count{
        public Int32 count{ get; set; }//总行数数
    }
