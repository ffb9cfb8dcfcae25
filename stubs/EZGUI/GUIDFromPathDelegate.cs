// Stand-in for EZ GUI's GUIDFromPathDelegate: maps an asset path to its GUID, for sprite packing.
public delegate string GUIDFromPathDelegate(string path);
