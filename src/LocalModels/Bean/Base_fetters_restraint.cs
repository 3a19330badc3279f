/*
 * Holds one restraint bond entry: name, type, race, property string, related bond ids and a short
 * description.
 */
using System;
    public class Base_fetters_restraint
    {
        [SimpleSQL.PrimaryKeyAttribute] public Int32 id{ get; set; } //ID
        public String name{ get; set; } //名称
        public Int32 type{ get; set; } //类型
        public Int32 type2{ get; set; } //种族
        public String prop{ get; set; } //羁绊属性
        public String pid{ get; set; } //羁绊id
        public String info{ get; set; } //简介
    }
