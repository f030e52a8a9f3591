using System.Collections;

/// <summary>
/// Something the Storage can save and load as a table of values.
/// </summary>
public interface IStorable {
	string storageID { get; }
	Hashtable storageData { get; set; }
	Hashtable storageDataDefaults { get; }
}
