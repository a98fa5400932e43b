// Stand-in for the Windows SDK handle types the C++/CLI code names (outside code): opaque structs
// that are only ever used through pointers.
public struct HBITMAP__ { public int unused; }
public struct HWND__ { public int unused; }
