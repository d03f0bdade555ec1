/*
 * Declares the shared LitJson vocabulary: token and value-type enums, delegate shapes for custom
 * export and import, and the wrapper interface a JSON value object implements. Exporters write
 * through a JsonWriter, importers turn one input into a value, and a WrapperFactory supplies fresh
 * IJsonWrapper instances.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    /// <summary>
    /// The non-generic form takes object, so one delegate type serves any value type; the public
    /// generic form below takes a typed value.
    /// </summary>
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    /// <summary>
    /// Takes and returns object so one delegate type fits any conversion; the generic form names
    /// both the JSON-side and result types.
    /// </summary>
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate IJsonWrapper WrapperFactory();

    /// <summary>
    /// Extending both IList and IOrderedDictionary lets one implementing type act as an array by
    /// index or as an object by ordered key; the Is* flags and Get/Set pairs tag and access its
    /// scalar kind.
    /// </summary>
    public interface IJsonWrapper : IList, IOrderedDictionary
    {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean();
        double GetDouble();
        int GetInt();
        JsonType GetJsonType();
        long GetLong();
        string GetString();

        void SetBoolean(bool val);
        void SetFloat(float val);
        void SetInt(int val);
        void SetJsonType(JsonType type);
        void SetLong(long val);
        void SetString(string val);

        string ToJson();
        void ToJson(JsonWriter writer);
    }

    public enum JsonToken
    {
        None,
        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }

    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Float,
        Boolean
    }

    internal enum ParserToken
    {
        /// <summary>
        /// None is 65536, one above char.MaxValue, so every ParserToken value lies outside the
        /// range of a char code.
        /// </summary>
        None = 65536,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,
        End,
        Epsilon
    }

    /// <summary>
    /// IsField tells whether Info is handled as a field or as a property, since MemberInfo covers
    /// both.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}
