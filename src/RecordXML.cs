/*
 * Saves and loads lists of record objects as XML, with one element per record under a root element
 * and one attribute per public field of the record type. RecordCSV.GetField and SetField turn
 * field values to and from strings. Both directions catch every exception and only log it. A
 * failed read returns null, and ReadFromXML then adds nothing to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
	/// <summary>
	/// 读取XML配置档
	/// </summary>
	public static class RecordXML
	{
		/// <summary>
		/// 写入档案,以根节点加上配置类的类名建立节点
		/// </summary>
		/// <param name="path">Path.档案路径</param>
		/// <param name="listRecord">List record.配置类集合</param>
		public static void WriteToXML<TRECORD>(string path, ICollection<TRECORD> listRecord,string rootName,string recordName)
		{
			try{
				XmlDocument doc = new XmlDocument();
				// The declaration becomes the first child, and the root is appended only after all
				// records are built under it.
				XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
				doc.AppendChild(xmldecl);	
				 
				XmlElement root = doc.CreateElement(rootName);
				// GetFields() returns public fields only, so properties and non-public fields are
				// neither written nor read.
				FieldInfo[] fieldInfos = typeof(TRECORD).GetFields();
				 
				foreach (TRECORD record in listRecord)
				{
					XmlElement node = doc.CreateElement(recordName);
					foreach (FieldInfo field in fieldInfos)
					{                                                               
						node.SetAttribute(field.Name, RecordCSV.GetField(record, field));
					}
					root.AppendChild(node);
				}
				doc.AppendChild(root);
				// Save overwrites any existing file at this path.
				doc.Save(path);
			}
			catch(Exception ex){
				Debug.Log(" exception := " + ex.Message);
			}
		}
			 
		/// <summary>
		/// 读取档案
		/// </summary>
		/// <returns>The from XM.</returns>
		/// <param name="path">Path.档案</param>
		/// <param name="rootName">Root name.当档案里多个配置档时候，则传入根节点的名字</param>
		public static List<TRECORD> ReadFromXM<TRECORD>(string path,string rootName,string recordName)
		{
		    try{
		        XmlDocument doc = new XmlDocument();
		        doc.Load(path); 
		        // The path is relative to the document, so only recordName children of a top-level
		        // rootName match, for example "Items/Item". A wrong root name gives an empty list,
		        // not null.
		        XmlNodeList xmlNodeList = doc.SelectNodes(rootName +"/"+ recordName);
		        
		        List<TRECORD> listRecord = new List<TRECORD>();
		        FieldInfo[] fieldInfos = typeof(TRECORD).GetFields();
		        foreach (XmlNode node in xmlNodeList)
		        {
		            // The record type needs a parameterless constructor; otherwise the exception
		            // is caught and the whole read returns null.
		            TRECORD record = (TRECORD)Activator.CreateInstance(typeof(TRECORD));
		            foreach (FieldInfo field in fieldInfos)
		            {
		                // If any field has no matching attribute, Attributes returns null and the
		                // Value access throws, so one incomplete element makes the entire read
		                // return null.
		                RecordCSV.SetField(record, field, node.Attributes[field.Name].Value);
		            }
		            listRecord.Add(record);
		        }
		        return listRecord;
		    }
		    catch(Exception ex){
		        Debug.LogWarning(" value == " + ex.Message);
		        return null;
		    }
		} 
		/// <summary>
		/// 读取档案,把记录加入传入的集合
		/// </summary>
		public static void ReadFromXML<TRECORD>(string path, List<TRECORD> listRecord, string rootName, string recordName)
		{
			// On any read failure the list passed in is left unchanged.
			List<TRECORD> read = ReadFromXM<TRECORD>(path, rootName, recordName);
			if (read != null)
			{
				listRecord.AddRange(read);
			}
		}
	}
