/*
 * Holds one bond entry: its name, bond and upgrade property strings, upgrade data and hero list.
 */
using System;
    public class Base_fetters
    {
        [SimpleSQL.PrimaryKeyAttribute] public Int32 id{ get; set; } //ID
        public String name{ get; set; } //名称
        public String prop{ get; set; } //羁绊属性
        public String prop_up{ get; set; } //强化属性
        public String lvup{ get; set; } //强化
        public String hero{ get; set; } //英雄
    }
