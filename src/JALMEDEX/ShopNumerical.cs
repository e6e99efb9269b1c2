/*
 * A shop item row read from JSON: an ID, a prefab name, an item type, a price, an sImage name with
 * its position and scale, and a prefab position and scale. All of these are read-only. Only
 * att_state has a setter, and it is never loaded, so it starts at the enum's zero value and holds
 * state assigned at runtime.
 */
using System;
using UnityEngine;
using LitJson;

namespace JALMEDEX
{
	public sealed class ShopNumerical : IProperty
    {
        private int m_id;
        public int att_id { get { return m_id; } }

        private string m_prefab;
        public string att_prefab { get { return m_prefab; } }

        private EnumShopType m_type;
        public EnumShopType att_type { get { return m_type; } }

        private int m_price;
        public int att_price { get { return m_price; } }

        private string m_sImage;
        public string att_sImage { get { return m_sImage; } }

        private float m_sImagePos;
        public float att_sImagePos { get { return m_sImagePos; } }

        private float m_sImageScale;
        public float att_sImageScale { get { return m_sImageScale; } }

        private float m_prefabPos;
        public float att_prefabPos { get { return m_prefabPos; } }

        private float m_prefabScale;
        public float att_prefabScale { get { return m_prefabScale; } }


        private EnumShopState m_state;
        public EnumShopState att_state
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public string DebugName { get { return string.Empty; } }

        public void Deserialize(JsonData jd)
        {
            this.m_id = Helper.GetIntByJson(jd["Id"]);
            this.m_prefab = Helper.GetStringByJson(jd["Prefab"]);
            // The type is parsed by enum member name. Enum.Parse throws for a name that
            // EnumShopType does not have.
            this.m_type = (EnumShopType)Enum.Parse(typeof(EnumShopType), jd["Type"].ToString());
            this.m_price = Helper.GetIntByJson(jd["Price"]);
            // The JSON keys spell Simage with a lower-case i, unlike the field and property names.
            this.m_sImage = Helper.GetStringByJson(jd["Simage"]);
            // Positions are single floats rather than Vector3 values.
            this.m_sImagePos = Helper.GetFloatByJson(jd["SimagePos"]);
            this.m_sImageScale = Helper.GetFloatByJson(jd["SimageScale"]);
            this.m_prefabPos = Helper.GetFloatByJson(jd["PrefabPos"]);
            this.m_prefabScale = Helper.GetFloatByJson(jd["PrefabScale"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            return writer;
        }
    }
}
