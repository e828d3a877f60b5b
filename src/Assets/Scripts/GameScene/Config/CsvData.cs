/*
 * Turns CSV text into typed objects. The first line gives the column headers, and each header is
 * matched to a public property of T that carries CsvColumnAttribute, by HeaderName or else by
 * property name. Every later non-empty line becomes one T, whose matched properties are converted
 * from text or loaded from Resources. The raw split rows are kept at the same index as their
 * objects, and an optional id column indexes objects for GetObject. ParseMatrix is a separate
 * static path that reads a grid of uniform T values with no property mapping.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Only properties can carry it. IsResource makes the cell a Resources path, with PathPrefix
/// prepended when set.
/// </summary>
[AttributeUsage (AttributeTargets.Property)]
public class CsvColumnAttribute : Attribute {
	
	//列名
	public string HeaderName { get; set; }
	public string PathPrefix { get; set; }
	public bool IsResource { get; set; }
}

public class CsvData<T> where T : new() {
	string[] _headers;
	List<string[]> _rows = new List<string[]>();
	List<T> _objects = new List<T>();
	/// <summary>
	/// Keyed by the converted id value, so GetObject needs a key of the property's type, such as
	/// int 3 rather than "3". A repeated id keeps the later row.
	/// </summary>
	Dictionary<object, T> _objectsById = new Dictionary<object, T>();
	
	public CsvData(string content, string idField = null) {
		
		string[] lines = Regex.Split(content, @"\r?\n");
		
		if(lines.Length == 0){
			throw new Exception("Invalid CSV content:" + content);
		}
		
		_headers = SplitLine(lines[0]);

		Type type = typeof(T);
		Dictionary<string, CsvFieldProperty> fields = new Dictionary<string, CsvFieldProperty>();
		
		foreach(PropertyInfo pi in type.GetProperties()){
			object[] attributes = pi.GetCustomAttributes(typeof(CsvColumnAttribute), true);
			
			if(attributes.Length == 0){
				continue;
			}
			
			CsvColumnAttribute attribute = attributes[0] as CsvColumnAttribute;
			string name = attribute.HeaderName != null ? attribute.HeaderName : pi.Name;
			// A later property with the same header name replaces an earlier one.
			fields[name] = new CsvFieldProperty{
				info = pi,
				attribute = attribute
			};
		}
		
		for(int i = 1; i < lines.Length; ++i){
			string line = lines[i];
			
			//跳过行尾空行
			if(line.Length == 0){
				continue;
			}
			
			string[] row = SplitLine(line);

			T thisT = default(T);
			// For a class T, default(T) is null, so each row gets a fresh new T().
			T obj = thisT == null ? new T() : default(T);
			
			for(int j = 0; j < _headers.Length; ++j){
				
				// A short row leaves its trailing properties at their defaults, and cells beyond
				// the header count are ignored.
				if(j >= row.Length){
					break;
				}
				
				string header = _headers[j];
				string cell = row[j];

				if(fields.ContainsKey(header)){
					//若包含以该键为名的字段
					CsvFieldProperty fp = fields[header];
					object value = null;
					
					//如果值为空, 但属性类型为值类型的时候, 抛出异常
					if(string.IsNullOrEmpty(cell) && fp.info.PropertyType.IsValueType){
						// The reported row is the line index, with the header as row 0.
						throw new UnityException(string.Format("Value type can't be null, header: {0}, row: {1}, column: {2}.", header, i, j));
					}

					if(fp.attribute.IsResource){
						//若该字段需要是资源
						if(cell.Length > 0){
							if(!string.IsNullOrEmpty(fp.attribute.PathPrefix)){
								// For example, PathPrefix Sounds/ and cell hit load Sounds/hit as
								// the property's type.
								cell = fp.attribute.PathPrefix + cell;
							}
							
							//获取对应资源
							value = Resources.Load(cell, fp.info.PropertyType);
							if(value == null){
								throw new UnityException("Can't load resource at: " + cell);
							}
						}
					} else {
						value = ConvertCell(cell, fp.info.PropertyType);
					}
					
					// A null value, such as from an empty resource cell, leaves the property
					// unchanged.
					if(value != null){
						fp.info.SetValue(obj, value, null);
					}
					
					if(header == idField){
						_objectsById[value] = obj;
					}					
				} else {
					Debug.LogWarning(string.Format("Unmapped CSV header '{0}' for type {1}, row: {2}, column: {3}.", header, type, i, j));
				}
			}

			_rows.Add(row);
			_objects.Add(obj);
		}
	}
	

	
	static Regex CSV_LINE_SPLIT_REGEX = new Regex(@"
    # Match one value in valid CSV string.
    (?!\s*$)                                      # Don't match empty last value.
    \s*                                           # Strip whitespace before value.
    (?:                                           # Group for value alternatives.
      '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
    | ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
    | (?<val>[^,'""\s\\]*(?:\s+[^,'""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
    )                                             # End group of value alternatives.
    \s*                                           # Strip whitespace after value.
    (?:,|$)                                       # Field ends on comma or EOS.
    ", RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
	
	public List<T> Objects {
		get {
			return _objects;
		}
	}
	
	static string[] SplitLine(string line) {
		MatchCollection matches = CSV_LINE_SPLIT_REGEX.Matches(line);
		
		string[] result = new string[matches.Count];
		
		for(int i = 0; i < result.Length; ++i){
			// With ExplicitCapture the only numbered group is the named val group, so Groups[1]
			// holds the value.
			result[i] = matches[i].Groups[1].Value;
		}
		
		return result;
	}
	
	/// <summary>
	/// Trailing newlines are trimmed first, then the first startY lines and the first startX cells
	/// of each line are skipped. With the defaults, lines h,a,b and r,1,2 give result[0] = {1, 2}
	/// for int. A line with startX or fewer cells leaves its entry null.
	/// </summary>
	public static T[][] ParseMatrix(string content, int startX = 1, int startY = 1) {
		
		Type type = typeof(T);
		
		string[] lines = Regex.Split(content.TrimEnd('\r', '\n'), @"\r?\n");
		
		if(lines.Length <= startY){
			throw new Exception("Invalid CSV content:" + content);
		}
		
		T[][] result = new T[lines.Length - startY][];
		
		for(int i = startY; i < lines.Length; ++i){
			string line = lines[i];
			string[] row = SplitLine(line);
			
			if(row.Length <= startX){
				continue;
			}
			
			var newRow = new T[row.Length - startX];
			
			for(int j = startX; j < row.Length; ++j){
				newRow[j - startX] = (T)Convert.ChangeType(row[j], type);
			}
			
			result[i - startY] = newRow;
		}
		return result;
	}
	
	object ConvertCell(string cell, Type propertyType) {
		
		if(propertyType.IsEnum){
			return Enum.Parse(propertyType, cell);
		}
		
		if(propertyType.IsArray){
			//数组类型
			string[] components = cell.Split(',');
			Type elementType = propertyType.GetElementType();
			Array array = Array.CreateInstance(elementType, components.Length);
			
			//逐个赋值到数组中
			for(int i = 0; i < components.Length; ++i){
				array.SetValue(ConvertCell(components[i], elementType), i);
			}
			
			return array;
		}
		
		return Convert.ChangeType(cell, propertyType);
	}
	
	public T this[int index] {
		get {
			return _objects[index];
		}
	}
	
	public T GetObject(object id) {
		if(_objectsById.ContainsKey(id))
			return _objectsById[id];
		
		// A missing id gives default(T), which is null for a class.
		return default(T);
	}
	
	public string[] GetRow(int index) {
		return _rows[index];
	}
	
	public string GetCell(int x, int y) {
		// x is the column and y is the row.
		return _rows[y][x];
	}
	
	public int Length {
		get {
			return _objects.Count;
		}
	}
	
	public T RandomObject() {
		// The int Random.Range excludes its maximum, so the index lies in 0..Length-1; with no
		// objects this throws.
		return this[UnityEngine.Random.Range(0, Length)];
	}
	
	// Implementation details.
	private class CsvFieldProperty {
		public PropertyInfo info;
		public CsvColumnAttribute attribute;
	}
}
