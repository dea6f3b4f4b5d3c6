using System;
using System.IO;
using System.Text;
using System.Xml;

namespace GalroRo.Interior.Settings
{
    /// <summary>
    /// The root of a settings tree kept in a plain XML file:
    /// &lt;Settings&gt;&lt;Setting Name="A" Value="..."&gt;&lt;Setting Name="B" .../&gt;&lt;/Setting&gt;&lt;/Settings&gt;.
    /// The constructor loads the file when it exists (a missing file gives an empty tree);
    /// <see cref="Save"/> rewrites the whole file.
    /// </summary>
    public class SettingStore : Setting
    {
        #region Fields

        private string _strFilePath;

        /// <summary>
        /// The file's content as last loaded or saved, to tell whether the tree has changed since.
        /// </summary>
        private string _strSaved = string.Empty;

        #endregion

        #region Constructors

        public SettingStore(string strFilePath)
            : base(string.Empty)
        {
            _strFilePath = strFilePath;

            if (File.Exists(strFilePath))
            {
                XmlReaderSettings xrsRead = new XmlReaderSettings();

                xrsRead.CheckCharacters = false;
                xrsRead.IgnoreComments = true;
                try
                {
                    using (XmlReader xrFile = XmlReader.Create(strFilePath, xrsRead))
                    {
                        XmlDocument xdFile = new XmlDocument();

                        xdFile.Load(xrFile);
                        Node_Load(this, xdFile.DocumentElement);
                    }
                }
                catch (XmlException exFile)
                {
                    // A damaged file must not stop the program: it starts with empty settings, and
                    // the next save replaces the file.
                    Logging.Logging.WriteError("Loading settings", strFilePath, exFile);
                }
            }
            _strSaved = Tree_ToText();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the whole tree to the file, creating its folder when needed. The text goes to a
        /// temporary file first, which then replaces the old one.
        /// </summary>
        public void Save()
        {
            string strText = Tree_ToText();
            string strFolder = Path.GetDirectoryName(Path.GetFullPath(_strFilePath));
            string strTemp = _strFilePath + ".tmp";

            Directory.CreateDirectory(strFolder);
            File.WriteAllText(strTemp, strText, new UTF8Encoding(false));
            if (File.Exists(_strFilePath))
            {
                File.Delete(_strFilePath);
            }
            File.Move(strTemp, _strFilePath);
            _strSaved = strText;
        }

        /// <summary>
        /// Whether the tree differs from what was last loaded or saved.
        /// </summary>
        internal bool IsModified()
        {
            return Tree_ToText() != _strSaved;
        }

        private static void Node_Load(Setting setTarget, XmlElement xeSource)
        {
            foreach (XmlNode xnChild in xeSource.ChildNodes)
            {
                XmlElement xeChild = xnChild as XmlElement;

                if (xeChild != null && xeChild.Name == "Setting")
                {
                    Setting setChild = setTarget.Child_Add(xeChild.GetAttribute("Name"));

                    if (xeChild.HasAttribute("Value"))
                    {
                        setChild.Value = xeChild.GetAttribute("Value");
                    }
                    Node_Load(setChild, xeChild);
                }
            }
        }

        private string Tree_ToText()
        {
            StringBuilder sbText = new StringBuilder();
            XmlWriterSettings xwsWrite = new XmlWriterSettings();

            xwsWrite.Indent = true;
            xwsWrite.IndentChars = "  ";
            xwsWrite.CheckCharacters = false;
            xwsWrite.NewLineHandling = NewLineHandling.Entitize;
            xwsWrite.OmitXmlDeclaration = true;
            using (XmlWriter xwText = XmlWriter.Create(sbText, xwsWrite))
            {
                xwText.WriteStartElement("Settings");
                Node_Write(xwText, this);
                xwText.WriteEndElement();
            }
            return sbText.ToString();
        }

        /// <summary>
        /// Writes the children that hold a value somewhere below them. Nodes that a read through
        /// AddPath merely created are left out, so reading does not count as a change.
        /// </summary>
        private static void Node_Write(XmlWriter xwText, Setting setSource)
        {
            foreach (Setting setChild in setSource.Children.Values)
            {
                string strValue = ValueToText(setChild.Value);

                if (!Node_HasValue(setChild))
                {
                    continue;
                }
                xwText.WriteStartElement("Setting");
                xwText.WriteAttributeString("Name", setChild.Name);
                if (strValue != null)
                {
                    xwText.WriteAttributeString("Value", strValue);
                }
                Node_Write(xwText, setChild);
                xwText.WriteEndElement();
            }
        }

        private static bool Node_HasValue(Setting setNode)
        {
            if (setNode.Value != null)
            {
                return true;
            }
            foreach (Setting setChild in setNode.Children.Values)
            {
                if (Node_HasValue(setChild))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
