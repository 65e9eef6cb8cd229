/*
 * Declares the minimal COM interfaces needed to drive the word processor: constructing Application
 * starts the automation server through its CoClass, and its Documents property yields the
 * collection. Open or Add on that collection returns a Document, which can be printed with
 * PrintOut and released with Close, while Quit ends the server. Each member binds to the server by
 * its DispId and each interface by its GUID, so changing either breaks the binding. Every optional
 * parameter is a ref object marshaled as a VARIANT, so a caller passes either a value or
 * Type.Missing to take the server's default.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Collections;
namespace Microsoft.Office.Interop.Word {
	/// <summary>
	/// TypeIdentifier with this GUID lets the runtime treat this local declaration as the same
	/// interface as any other assembly's embedded copy.
	/// </summary>
	[TypeIdentifier, Guid("0002096C-0000-0000-C000-000000000046"), ComImport]
	[DefaultMember("Item")]
	public interface Documents : IEnumerable {
		/// <summary>
		/// All four arguments are optional, so passing Type.Missing for each creates a document
		/// from the server's defaults.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Document Add([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Template, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NewTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object DocumentType, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Visible);
		/// <summary>
		/// Only FileName is required; the other fifteen arguments are optional, and because all are
		/// ref, a caller that passes them explicitly needs a variable for each, even for
		/// Type.Missing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Document Open([In][MarshalAs(UnmanagedType.Struct)] ref object FileName, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Revert, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Visible, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
	}
	/// <summary>
	/// DefaultMember("Name") points at Name, which sits at dispatch ID 0, so Name is the document's
	/// default value.
	/// </summary>
	[TypeIdentifier, Guid("0002096B-0000-0000-C000-000000000046"), ComImport]
	[DefaultMember("Name")]
	public interface _Document
	{
		/// <summary>
		/// Name is read-only here, and the marshaler converts the returned BSTR into a managed
		/// string.
		/// </summary>
		[DispId(0)]
		string Name{[DispId(0),MethodImpl(MethodImplOptions.InternalCall)]
			[return:MarshalAs(UnmanagedType.BStr)]
			get;}
		/// <summary>
		/// Close shares dispatch ID 1105 with _Application.Quit; dispatch IDs are scoped to each
		/// interface, so the same number names different members.
		/// </summary>
		[DispId(1105), MethodImpl(MethodImplOptions.InternalCall)]
		void Close([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
		/// <summary>
		/// All eighteen arguments are optional; passing Type.Missing for each leaves every print
		/// setting to the server.
		/// </summary>
		[DispId(446), MethodImpl(MethodImplOptions.InternalCall)]
		void PrintOut([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Background, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Append, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Range, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OutputFileName, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object From, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object To, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Item, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Copies, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Pages, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PageType, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PrintToFile, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Collate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ActivePrinterMacGX, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ManualDuplexPrint, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PrintZoomColumn, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PrintZoomRow, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PrintZoomPaperWidth, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PrintZoomPaperHeight);
	}
	/// <summary>
	/// The document as Documents hands it out; its members are those of _Document, whose GUID it shares.
	/// </summary>
	[TypeIdentifier, Guid("0002096B-0000-0000-C000-000000000046"), ComImport]
	public interface Document : _Document {
	}
	/// <summary>
	/// Only the application members this program calls are declared.
	/// </summary>
	[TypeIdentifier, Guid("00020970-0000-0000-C000-000000000046"), ComImport]
	public interface _Application {
		/// <summary>
		/// Each read returns a COM wrapper for the open-document collection, which stays alive
		/// until it is released.
		/// </summary>
		[DispId(6)]
		Documents Documents{[DispId(6),MethodImpl(MethodImplOptions.InternalCall)]
			[return:MarshalAs(UnmanagedType.Interface)]
			get;}
		/// <summary>
		/// Kept false so the word processor prints without showing its window.
		/// </summary>
		[DispId(23)]
		bool Visible{[DispId(23),MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// The setter shares dispatch ID 23 with the getter, forming a property get and put
			// pair.
			[DispId(23),MethodImpl(MethodImplOptions.InternalCall)]
			set;}
		/// <summary>
		/// Ends the word processor; SaveChanges false closes its documents without saving.
		/// </summary>
		[DispId(1105), MethodImpl(MethodImplOptions.InternalCall)]
		void Quit([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
	}
	/// <summary>
	/// "new Application()" creates the CoClass named here.
	/// </summary>
	[TypeIdentifier, Guid("00020970-0000-0000-C000-000000000046"), ComImport]
	[CoClass(typeof(ApplicationClass))]
	public interface Application : _Application {
	}
}
