/*
 * Holds one explanation entry: its zone, background id, name and content text.
 */
using System;
	public class Base_explain
	{
		public Int32 id { get; set; } //ID
		public Int32 zoneid { get; set; } //区域id（下标从1开始:上比斯达城，1为左小游戏室，2为主角小游戏室，伙伴小游戏室也是3，依次累加）
		public Int32 eid { get; set; } //背景id
		public String name { get; set; } //名字（）
		public String content { get; set; } //说明内容
	}
