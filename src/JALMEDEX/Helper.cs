/*
 * Static utilities shared across the game. They cover reparenting without losing local transform
 * values, a name search through a hierarchy, a quadratic Bézier point, and wrappers that prefix
 * sound names with "Audio/" for AudioManager. They also provide paired LitJson writers and
 * readers: the writers wrap each Vector3, Color and list in a one-element array holding an object,
 * and the readers index element 0 of that array, so each WriterJsonValue output is read back by
 * the matching Get...ByJson method.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
    using LitJson;

    /// <summary>
    /// 辅助类
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// 为GameObject节点添加子节点
        /// 
        /// 在具有多层子节点的情况下，将child的transform属性reset会导致缩放比发生变化，所以进行特殊处理
        /// child:子节点;parent：父节点
        /// </summary>
        /// <param name="child">挂在parent上的节点，scale保持不变</param>
        /// <param name="parent">目标节点 </param>
        public static GameObject AddChild( GameObject child, GameObject parent ) 
        {
            // Assigning transform.parent keeps the world pose, which changes the local scale,
            // rotation and position under a scaled or rotated parent. Saving them first and
            // restoring them afterwards keeps the child's local values as they were, now relative
            // to the new parent.
            Vector3 scale = child.transform.localScale;
            Vector3 position = child.transform.localPosition;
            Quaternion rotation = child.transform.localRotation;
            child.transform.parent = parent.transform;

            child.transform.localScale = scale;
            child.transform.localRotation = rotation;
            child.transform.localPosition = position;

            return child;
        }

        public static Transform Find( Transform tf, string name, bool includeInactive = false )
        {
            // GetComponentsInChildren includes tf itself and lists the hierarchy depth-first, so
            // the first match in that order wins. Inactive objects are skipped unless
            // includeInactive is true; null is returned when nothing matches.
            Transform[] objects = tf.GetComponentsInChildren< Transform >( includeInactive );
            for( int i = 0; i < objects.Length; i++ )
            {
                if( objects[ i ].name == name )
                {
                    return objects[ i ];
                }
            }

            return null;
        }

        public static Vector3 BezierCurve( Vector3 p0, Vector3 p1, Vector3 p2, float t )
        {
            // The quadratic Bézier weights (1-t)^2, 2t(1-t) and t^2 sum to 1: t = 0 gives p0, t =
            // 1 gives p2, and t = 0.5 gives 0.25*p0 + 0.5*p1 + 0.25*p2. Values of t outside 0..1
            // extrapolate past the ends.
            float x11 = ( 1.0f - t ) * ( 1.0f - t );
            float x12 = 2.0f * t * ( 1.0f - t );
            float x13 = t * t;
            Vector3 p = x11 * p0 + x12 * p1 + x13 * p2;

            return p;
        }

        public static void PlayBgm( string name )
        {
            // Sound names are resource paths under "Audio/": "hit" plays "Audio/hit", the key
            // AudioManager tracks, which StopAudio rebuilds the same way.
            AudioManager.Instance.PlayBgm( "Audio/" + name );
        }

        public static void PlayAudio( string name, int instanceCount = 3 )
        {
            AudioManager.Instance.Play( "Audio/" + name, instanceCount );
        }

        public static void StopAudio( string name, bool justStopFirst = false )
        {
            AudioManager.Instance.Stop( "Audio/" + name, justStopFirst );
        }

        #region JsonWriter

            #region WriterJsonValueFunc

                #region Basic Type

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, string value )
                    {
                        writer.WritePropertyName( propertyname );
                        // A null string is written as ""; GetJsonString turns "" back into null on
                        // reading, so null round-trips.
                        writer.Write( value == null ? "": value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, bool value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.Write( value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, decimal value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.Write( value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, double value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.Write( value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, int value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.Write( value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, long value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.Write( value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, ulong value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.Write( value );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, Vector3 value )
                    {
                        writer.WritePropertyName( propertyname );
                        // Layout: "pos":[{"x":1,"y":2,"z":3}]. The float components go to the
                        // double overload, since float converts implicitly to double.
                        writer.WriteArrayStart( );

                        writer.WriteObjectStart( );
                        WriterJsonValue( ref writer, "x", value.x );
                        WriterJsonValue( ref writer, "y", value.y );
                        WriterJsonValue( ref writer, "z", value.z );
                        writer.WriteObjectEnd( );

                        writer.WriteArrayEnd( );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, Color value )
                    {
                        writer.WritePropertyName( propertyname );
                        // Same one-element array layout as Vector3, with keys r, g, b and a, which
                        // GetColorByJson reads back.
                        writer.WriteArrayStart( );

                        writer.WriteObjectStart( );
                        WriterJsonValue( ref writer, "r", value.r );
                        WriterJsonValue( ref writer, "g", value.g );
                        WriterJsonValue( ref writer, "b", value.b );
                        WriterJsonValue( ref writer, "a", value.a );
                        writer.WriteObjectEnd( );

                        writer.WriteArrayEnd( );
                    }

                #endregion

                #region Compositional Type

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, List< string > value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.WriteArrayStart( );

                        // Items become properties named by their index inside the single object:
                        // ["a","b"] is written as "list":[{"0":"a","1":"b"}].
                        writer.WriteObjectStart( );
                        for( int i = 0; i < value.Count; i++ )
                        {
                            WriterJsonValue( ref writer, i.ToString( ), value[ i ] );
                        }
                        writer.WriteObjectEnd( );

                        writer.WriteArrayEnd( );
                    }

                    public static void WriterJsonValue( ref JsonWriter writer, string propertyname, List< Vector3 > value )
                    {
                        writer.WritePropertyName( propertyname );
                        writer.WriteArrayStart( );

                        writer.WriteObjectStart( );
                        for( int i = 0; i < value.Count; i++ )
                        {
                            writer.WritePropertyName( i.ToString( ) );

                            // Each entry nests the Vector3 layout:
                            // "0":[{"x":...,"y":...,"z":...}].
                            writer.WriteArrayStart( );
                            writer.WriteObjectStart( );
                            WriterJsonValue( ref writer, "x", value[ i ].x );
                            WriterJsonValue( ref writer, "y", value[ i ].y );
                            WriterJsonValue( ref writer, "z", value[ i ].z );
                            writer.WriteObjectEnd( );
                            writer.WriteArrayEnd( );
                        }
                        writer.WriteObjectEnd( );

                        writer.WriteArrayEnd( );
                    }

                #endregion

            #endregion

        #endregion

        #region JsonReader
            #region JsonDataType

                public static Vector3 GetVector3ByJson( JsonData jd )
                {
                    Vector3 vector = Vector3.zero;

                    // jd is the one-element array that WriterJsonValue writes for a Vector3. Each
                    // value passes through its string form into Convert.ToSingle, so an empty
                    // value gives 0.
                    vector.x = Convert.ToSingle( GetJsonString( jd[ 0 ][ "x" ] ) );
                    vector.y = Convert.ToSingle( GetJsonString( jd[ 0 ][ "y" ] ) );
                    vector.z = Convert.ToSingle( GetJsonString( jd[ 0 ][ "z" ] ) );

                    return vector;
                }

                public static Color GetColorByJson( JsonData jd )
                {
                    float r = GetFloatByJson( jd[ 0 ][ "r" ] );
                    float g = GetFloatByJson( jd[ 0 ][ "g" ] );
                    float b = GetFloatByJson( jd[ 0 ][ "b" ] );
                    float a = GetFloatByJson( jd[ 0 ][ "a" ] );

                    Color color = new Color( r, g, b, a );

                    return color;
                }

                public static string GetStringByJson( JsonData jd )
                {
                    return GetJsonString( jd );
                }
                    
                public static int GetIntByJson( JsonData jd )
                {
                    // Convert.ToInt32 turns the null that GetJsonString returns for an empty value
                    // into 0; non-numeric text throws FormatException.
                    return Convert.ToInt32( GetJsonString( jd ) );
                }

                public static bool GetBooleanByJson( JsonData jd )
                {
                    // A null string gives false; otherwise only "true" or "false" in any letter
                    // case parse, and other text throws FormatException.
                    return Convert.ToBoolean( GetJsonString( jd ) );
                }

                public static float GetFloatByJson( JsonData jd )
                {
                    return Convert.ToSingle( GetJsonString( jd ) );
                }

                public static string GetJsonString( JsonData jd )
                {
                    // Returns null both for a null node and for one whose text is empty, which
                    // lets the Convert-based readers map either case to their default value.
                    if( jd == null )
                    {
                        return null;
                    }

                    if( String.IsNullOrEmpty( jd.ToString( ) ) )
                    {
                        return null;
                    }

                    return jd.ToString();
                }
            
            #endregion

            #region JsonSequenceType
            
                public static List< string > GetListStringByJson( JsonData jd )
                {
                    List< string > list = new List< string >( );

                    // Walks the Count entries of the single object inside the array, in the order
                    // the writer numbered them.
                    for( int i = 0; i < jd[ 0 ].Count; i++ )
                    {
                        list.Add ( GetStringByJson( jd[ 0 ][ i ] ) );
                    }

                    return list;
                }
            
                public static List< Vector3 > GetListVector3ByJson( JsonData jd )
                {
                    List< Vector3 > list = new List< Vector3 >( );

                    // Each entry is itself a one-element array, which GetVector3ByJson unwraps
                    // with its own [0].
                    for( int i = 0; i < jd[ 0 ].Count; i++ )
                    {
                        list.Add ( GetVector3ByJson( jd[ 0 ][ i ] ) );
                    }

                    return list;
                }

            #endregion
        #endregion
    }
}
