/*
 * Loads a workflow or object repository file into an XmlDocument, runs a callback on every node,
 * and writes the document back. Xaml files use XmlDocument's own path-based load and save. Other
 * file types are read through a UTF-8 reader and written as UTF-8 without a byte order mark. Visit
 * recurses pre-order, so the callback sees each node before its children.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using UiPath.ConversionTool.Base.Enums;
using UiPath.ConversionTool.Base.Models;

namespace UiPath.ConversionTool.Services
{
    public static class XamlParser
    {
        private static readonly Encoding s_objectRepositoryEncoding = new UTF8Encoding(false); // No BOM

        public static XmlDocument Load(InputFile inputFile, Action<XmlNode> action)
        {
            return ParseInternal(inputFile.FilePath, inputFile.FileType, action);
        }

        /// <summary>
        /// A bare path is always treated as a Xaml file.
        /// </summary>
        public static XmlDocument Load(string filePath, Action<XmlNode> action)
        {
            return ParseInternal(filePath, FileType.Xaml, action);
        }

        public static void Save(InputFile inputFile, XmlDocument document)
        {
            // A null document, as left when loading failed, is skipped without writing.
            if (document == null)
            {
                return;
            }

            try
            {
                if(inputFile.FileType == FileType.Xaml)
                {
                    document.Save(inputFile.FilePath);
                }
                else
                {
                    WriteDocumentToObjectRepository(inputFile.FilePath, document);
                }
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
                // Rethrown after logging so callers know the file was not written.
                throw;
            }
        }

        private static XmlDocument ParseInternal(string filePath, FileType fileType, Action<XmlNode> action)
        {
            var document = fileType == FileType.Xaml ? LoadDocument(filePath) : LoadDocumentFromObjectRepository(filePath);
            Visit(document.DocumentElement, action);

            return document;
        }

        private static XmlDocument LoadDocument(string filePath)
        {
            var document = new XmlDocument();
            document.Load(filePath);

            return document;
        }

        private static XmlDocument LoadDocumentFromObjectRepository(string filePath)
        {
            var document = new XmlDocument();

            // StreamReader detects a byte order mark if present and otherwise decodes as UTF-8.
            using (var sr = new StreamReader(filePath, Encoding.UTF8))
            using (var xmlReader = XmlReader.Create(sr))
            {
                document.Load(xmlReader);

                return document;
            }
        }

        private static void WriteDocumentToObjectRepository(string filePath, XmlDocument document)
        {
            using (var sw = new StreamWriter(filePath, false, s_objectRepositoryEncoding))
            {
                document.Save(sw);
            }
        }

        /// <summary>
        /// The root is passed to the callback before its children are enumerated, and the recursion
        /// depth follows the document's nesting depth.
        /// </summary>
        private static void Visit(XmlNode root, Action<XmlNode> action)
        {
            action(root);

            foreach (XmlNode node in root.ChildNodes)
            {
                Visit(node, action);
            }
        }
    }
}
