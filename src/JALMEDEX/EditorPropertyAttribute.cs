/*
 * Attaches metadata to a property: a display name and an EnumPropertyType, plus an Edit flag and
 * optional Description and Deprecated texts that code reading the attribute by reflection can
 * inspect. At most one may be applied per property.
 */
using System;
using UnityEngine;

namespace JALMEDEX
{
	[AttributeUsage( AttributeTargets.Property, AllowMultiple = false )]
    public class EditorPropertyAttribute : System.Attribute
    {
		private string 					m_propertyName;
		private EnumPropertyType		m_propertyType;
        private bool                    m_edit;
        private string                  m_description;
        private string					m_deprecated;

		public EditorPropertyAttribute( string name, EnumPropertyType type )
		{
			m_propertyName		= name;
			m_propertyType		= type;
		    // Properties count as editable unless Edit is set to false where the attribute is
		    // applied; Description and Deprecated stay null unless named arguments set them.
		    m_edit              = true;
            m_description       = null;
            m_deprecated        = null;
		}

		public string PropertyName
		{
			get
			{
				return m_propertyName;
			}
			set
			{
				m_propertyName = value;
			}
		}

		public EnumPropertyType PropertyType
		{
			get
			{
				return m_propertyType;
			}
			set
			{
				m_propertyType = value;
			}
		}

        public bool Edit
        {
            get
            {
                return m_edit;
            }
            set
            {
                m_edit = value;
            }

        }
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }
		
		public string Deprecated
		{
            get
            {
                return m_deprecated;
            }
            set
            {
                m_deprecated = value;
            }
		}
    }
}
