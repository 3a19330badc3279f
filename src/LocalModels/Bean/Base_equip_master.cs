/*
 * Holds a mastery row whose property column is JSON, exposed as JsonData through propertyData.
 */
using System;
using LitJson;
//-----------------------------------
//协议号：647
//-----------------------------------
    /// <summary>
    /// Mastery row; propertyData parses property once and then keeps the result.
    /// </summary>
    public class Base_equip_master
    {
        public int id { get; set; }
        public int type { get; set; }
        public int career { get; set; }
        public int quality { get; set; }
        public string property { get; set; }
        public int level { get; set; }
        public int minLevel { get; set; }
        public int maxLevel { get; set; }
        public int prevId { get; set; }        

        /// <summary>
        /// Marks that parsing has run, so it runs at most once even if the result is null; later
        /// edits to property are not seen.
        /// </summary>
        bool isSetPro;
        JsonData _propertyData;
        public JsonData propertyData {
            get{
                if(!isSetPro){
                    isSetPro=true;
                    // "NULL" or an empty string gives an empty JsonData instead of a parse;
                    // property must be non-null here.
                    if(property.Equals("NULL") || property.Equals(string.Empty)){
                        _propertyData=new JsonData();
                    }else{
                        _propertyData=JsonMapper.ToObject(property);
                    }
                }
                return _propertyData;
            }
        }


    }
