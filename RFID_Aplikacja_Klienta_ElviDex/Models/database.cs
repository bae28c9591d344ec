using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// The working database of sites and their gates, held as an XML document:
    /// BazaDanych/Obiekty/Obiekt{Numer, Klucz, Nazwa, Wjazdy/Wjazd{Numer, Nazwa, Opis}}.
    /// Every change made through this class is saved to g_database_file_name at once.
    /// </summary>
    public class database
    {
        public XDocument g_database;

        public string g_database_file_name;

        /// <summary>
        /// The backup copy, beside the working database, combined as the callers combine that one.
        /// </summary>
        private static string Backup_file_name => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BRIRAZO\Smart_UHF_ID\Backup_DataBase.xml");

        /// <summary>
        /// Starts an empty database at _file_name (overwriting what was there) and makes it the
        /// working one.
        /// </summary>
        public void Create_database(string _file_name)
        {
            g_database = new XDocument(new XElement("BazaDanych", new XElement("Obiekty")));
            g_database_file_name = _file_name;
            Save();
        }

        /// <summary>
        /// Reads the database from _file_name and makes that file the working one.
        /// </summary>
        public void Load_database(string _file_name)
        {
            g_database = XDocument.Load(_file_name);
            g_database_file_name = _file_name;
        }

        /// <summary>
        /// The sites of the document in memory. ColorSubtitle: 2 for a key derived from _mkey in
        /// the light theme, 1 for one in the dark theme, 0 for a foreign key.
        /// </summary>
        public ObservableCollection<Object_item> Load_objects_from_database_file(byte[] _mkey, bool _light)
        {
            return new ObservableCollection<Object_item>(Objects().Select(x => new Object_item()
            {
                Number = ushort.Parse(x.Element("Numer").Value),
                Name = x.Element("Nazwa").Value,
                ObjectKey = x.Element("Klucz").Value,
                ColorSubtitle = Rfid_tag.Is_My_SingleKey(_mkey, Common_functions.HexStringToBytes(x.Element("Klucz").Value)) ? (_light ? 2 : 1) : 0
            }));
        }

        public void Add_object(string _number, string _key, string _name)
        {
            g_database.Element("BazaDanych").Element("Obiekty").Add(new XElement("Obiekt",
                new XElement("Numer", _number),
                new XElement("Klucz", _key),
                new XElement("Nazwa", _name),
                new XElement("Wjazdy")));
            Save();
        }

        /// <summary>
        /// Renumbers the site and gives _o the new number too, so the name and key edits that
        /// follow find it.
        /// </summary>
        public void Edit_object_Number(Object_item _o, ushort _number)
        {
            Object_of(_o)?.SetElementValue("Numer", _number);
            _o.Number = _number;
            Save();
        }

        public void Edit_object_Name(Object_item _o, string _name)
        {
            Object_of(_o)?.SetElementValue("Nazwa", _name);
            Save();
        }

        /// <summary>
        /// Sets the key of the first site numbered _number.
        /// </summary>
        public void Edit_object_Key(ushort _number, string _key)
        {
            Objects().FirstOrDefault(x => x.Element("Numer").Value == _number.ToString())?.SetElementValue("Klucz", _key);
            Save();
        }

        public void Remove_object(Object_item _o)
        {
            Object_of(_o)?.Remove();
            Save();
        }

        /// <summary>
        /// Adds a gate with an empty description to the site; Add_Entry_Description fills it in.
        /// </summary>
        public void Add_entry(Object_item _o, ushort _number, string _name)
        {
            Object_of(_o)?.Element("Wjazdy").Add(new XElement("Wjazd",
                new XElement("Numer", _number),
                new XElement("Nazwa", _name),
                new XElement("Opis", "")));
            Save();
        }

        public void Add_Entry_Description(Object_item _o, ushort _number, string _description)
        {
            Object_of(_o)?.Element("Wjazdy").Elements("Wjazd").FirstOrDefault(x => x.Element("Numer").Value == _number.ToString())?.SetElementValue("Opis", _description);
            Save();
        }

        /// <summary>
        /// True when a site of the database has this key (compared as bytes, so the hex text's
        /// case does not matter) or the key is derived from _mkey.
        /// </summary>
        public bool Find_object(byte[] _key, byte[] _mkey)
        {
            return Rfid_tag.Is_My_SingleKey(_mkey, _key) || Objects().Any(x => Common_functions.HexStringToBytes(x.Element("Klucz").Value).SequenceEqual(_key));
        }

        /// <summary>
        /// The gates of the site with _o's number and key; none for a null _o or an unknown site.
        /// </summary>
        public ObservableCollection<Entry_item> Get_Entry_List_For_Object(Object_item _o)
        {
            XElement obiekt = _o == null ? null : Object_of(_o);
            return new ObservableCollection<Entry_item>((obiekt?.Element("Wjazdy").Elements("Wjazd") ?? Enumerable.Empty<XElement>()).Select(x => new Entry_item()
            {
                Number = ushort.Parse(x.Element("Numer").Value),
                Name = x.Element("Nazwa").Value,
                Description = x.Element("Opis").Value
            }));
        }

        public bool Check_Backup_Exists()
        {
            return File.Exists(Backup_file_name);
        }

        /// <summary>
        /// Makes the backup as a copy of the working database file; nothing while there is none.
        /// </summary>
        public void Make_Backup_File()
        {
            if (File.Exists(g_database_file_name))
            {
                File.Copy(g_database_file_name, Backup_file_name);
            }
        }

        /// <summary>
        /// Saves the database in memory into the backup; nothing while none is loaded.
        /// </summary>
        public void Save_Backup_Base()
        {
            g_database?.Save(Backup_file_name);
        }

        private IEnumerable<XElement> Objects()
        {
            return g_database.Element("BazaDanych").Element("Obiekty").Elements("Obiekt");
        }

        /// <summary>
        /// The site with _o's number and key, the pair the view models match sites by.
        /// </summary>
        private XElement Object_of(Object_item _o)
        {
            return Objects().FirstOrDefault(x => x.Element("Numer").Value == _o.Number.ToString() && x.Element("Klucz").Value == _o.ObjectKey);
        }

        private void Save()
        {
            g_database.Save(g_database_file_name);
        }
    }
}
