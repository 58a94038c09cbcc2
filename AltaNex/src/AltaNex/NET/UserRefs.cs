/*
 * Keeps two-way lookups between Quabezo names and aliases, with one pair of dictionaries for
 * managers and one for clients, and saves them as a .kuf XML file named after
 * KMDCreate.UserKmdName. Every add and remove updates both dictionaries of a pair together, so a
 * name can be found from its alias and the alias from its name. For XML, each pair is exposed as a
 * UserNamePair array. The array is built from the name-to-alias dictionary and rebuilt into both
 * dictionaries when assigned. Lookups of unknown keys return string.Empty rather than throwing.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace AltaNex.NET {
   [XmlRoot("UserRefs")]
   public class UserRefs {
      Dictionary<string, string> _managerAliasQuabezoMap = null;
      Dictionary<string, string> _managerQuabezoAliasMap = null;
      Dictionary<string, string> _clientAliasQuabezoMap = null;
      Dictionary<string, string> _clientQuabezoAliasMap = null;

      public UserRefs() {
         _managerAliasQuabezoMap = new Dictionary<string, string>();
         _managerQuabezoAliasMap = new Dictionary<string, string>();
         _clientAliasQuabezoMap = new Dictionary<string, string>();
         _clientQuabezoAliasMap = new Dictionary<string, string>();
      }

      [XmlArray("ManagerMap")]
      public UserNamePair[] ManagerMap {
         // Builds a fresh array from the name-to-alias dictionary in its enumeration order;
         // editing the returned array does not change the maps.
         get {
            int count = 0;
            UserNamePair[] mans = new UserNamePair[_managerQuabezoAliasMap.Count];
            foreach (string key in _managerQuabezoAliasMap.Keys) {
               mans[count] = new UserNamePair(key, _managerQuabezoAliasMap[key]);
               count++;
            }
            return mans;
         }
         set {
            // A null assignment leaves the current managers in place. Otherwise both dictionaries
            // are cleared and refilled, and a later pair overwrites an earlier one with the same
            // name or alias.
            if (value == null) {
               return;
            }
            _managerQuabezoAliasMap.Clear();
            _managerAliasQuabezoMap.Clear();
            foreach (UserNamePair man in value) {
               _managerQuabezoAliasMap[man.QuabezoName] = man.Alias;
               _managerAliasQuabezoMap[man.Alias] = man.QuabezoName;
            }
         }
      }

      [XmlArray("ClientMap")]
      public UserNamePair[] ClientMap {
         // Same construction as ManagerMap, over the client dictionaries.
         get {
            int count = 0;
            UserNamePair[] clis = new UserNamePair[_clientQuabezoAliasMap.Count];
            foreach (string key in _clientQuabezoAliasMap.Keys) {
               clis[count] = new UserNamePair(key, _clientQuabezoAliasMap[key]);
               count++;
            }
            return clis;
         }
         set {
            // Null is ignored; any other array replaces all clients in both directions.
            if (value == null) {
               return;
            }
            _clientQuabezoAliasMap.Clear();
            _clientAliasQuabezoMap.Clear();
            foreach (UserNamePair cli in value) {
               _clientQuabezoAliasMap[cli.QuabezoName] = cli.Alias;
               _clientAliasQuabezoMap[cli.Alias] = cli.QuabezoName;
            }
         }
      }

      /// <summary>
      /// Returns all the aliases of the clients that are currently recognized
      /// </summary>
      public List<string> GetClientAliases() {
         // Taken from the alias-to-name dictionary, so each alias appears once.
         List<string> clientOptions = new List<string>();
         foreach (string key in _clientAliasQuabezoMap.Keys) 
            clientOptions.Add(key);
         return clientOptions;
      }

      public string GetClientAlias(string clientQuabezoNameArg) {
         // An unknown name gives string.Empty; a null name throws from Dictionary.ContainsKey.
         if (_clientQuabezoAliasMap.ContainsKey(clientQuabezoNameArg)) {
            return _clientQuabezoAliasMap[clientQuabezoNameArg];
         }
         return string.Empty;
      }

      public string GetClientQuabezoName(string clientAliasArg) {
         // Reverse lookup from an alias, with the same empty-string result for unknown aliases.
         if (_clientAliasQuabezoMap.ContainsKey(clientAliasArg)) {
            return _clientAliasQuabezoMap[clientAliasArg];
         }
         return string.Empty;
      }

      /// <summary>
      /// Returns all the aliases of the managers that are currently recognized
      /// </summary>
      public List<string> GetManagerAliases() {
         List<string> managerOptions = new List<string>();
         foreach (string key in _managerAliasQuabezoMap.Keys) 
            managerOptions.Add(key);
         return managerOptions;
      }

      public string GetManagerAlias(string managerQuabezoNameArg) {
         if (_managerQuabezoAliasMap.ContainsKey(managerQuabezoNameArg)) {
            return _managerQuabezoAliasMap[managerQuabezoNameArg];
         }
         return string.Empty;
      }

      public string GetManagerQuabezoName(string managerAliasArg) {
         if (_managerAliasQuabezoMap.ContainsKey(managerAliasArg)) {
            return _managerAliasQuabezoMap[managerAliasArg];
         }
         return string.Empty;
      }

      public void AddManager(string quabezoNameArg, string aliasArg) {
         // Uses indexer assignment, so an existing entry under the same name or alias is
         // overwritten rather than rejected.
         _managerQuabezoAliasMap[quabezoNameArg] = aliasArg;
         _managerAliasQuabezoMap[aliasArg] = quabezoNameArg;
      }

      public void AddClient(string quabezoNameArg, string aliasArg) {
         _clientQuabezoAliasMap[quabezoNameArg] = aliasArg;
         _clientAliasQuabezoMap[aliasArg] = quabezoNameArg;
      }

      public bool IsManagerAlias(string aliasArg) {
         if (_managerAliasQuabezoMap.ContainsKey(aliasArg)) {
            return true;
         }
         return false;
      }

      public bool IsClientAlias(string aliasArg) {
         if (_clientAliasQuabezoMap.ContainsKey(aliasArg)) {
            return true;
         }
         return false;
      }

      public bool IsQuabezoManagerName(string quabezoNameArg) {
         if (_managerQuabezoAliasMap.ContainsKey(quabezoNameArg)) {
            return true;
         }
         return false;
      }

      public bool IsQuabezoClientName(string quabezoNameArg) {
         if (_clientQuabezoAliasMap.ContainsKey(quabezoNameArg)) {
            return true;
         }
         return false;
      }

      public void RemoveManager(string aliasArg) {
         // Keyed by alias: the name stored under it is also removed from the reverse dictionary.
         // An unknown alias does nothing.
         if (_managerAliasQuabezoMap.ContainsKey(aliasArg)) {
            string manName = _managerAliasQuabezoMap[aliasArg];
            _managerAliasQuabezoMap.Remove(aliasArg);
            _managerQuabezoAliasMap.Remove(manName);
         }
      }

      public void RemoveClient(string aliasArg) {
         // Client counterpart of RemoveManager, with the same alias-keyed removal from both
         // dictionaries.
         if (_clientAliasQuabezoMap.ContainsKey(aliasArg)) {
            string cliName = _clientAliasQuabezoMap[aliasArg];
            _clientAliasQuabezoMap.Remove(aliasArg);
            _clientQuabezoAliasMap.Remove(cliName);
         }
      }

      public void SaveToKuf() {
         // Written to LocalAppDirectory as UserKmdName plus .kuf through the shared XML helper.
         AltaNex.NET.DataStructure.XML.Serialize<UserRefs>(KMDCreate.LocalAppDirectory + "\\" + KMDCreate.UserKmdName + ".kuf", this);
      }
   }
}
