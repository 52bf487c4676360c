/*
 * Fills the repository's TypeInfo and NameSpaceInfo dictionaries that XAML code completion draws
 * on. Data comes either from reflection over CLR types or from XML whose root element is Types,
 * with Type children that hold Members/Member entries. The overload that reads the embedded
 * resource also loads the Resources and Namespaces sections. Type entries replace any entry with
 * the same name, while resources and namespaces keep the first one added.
 * LoadNameSpaceTypesFromAssembly resolves an xmlns value to an assembly already loaded in the
 * AppDomain and lists its public type names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.IO;

namespace Veldevik.Syntax.Parsers.XAML {
    internal class XAMLTypeLoader
    {
        /// <summary>
        /// Reads public instance properties, public static methods and public instance events. The
        /// entry is keyed by the short type Name, so types with the same name in different
        /// namespaces overwrite each other.
        /// </summary>
        public static void LoadTypeInfoFromType(IDictionary<string, XAMLRepository.TypeInfo> typeInfos, Type type)
        {
            XAMLRepository.TypeInfo typeInfo = new XAMLRepository.TypeInfo();
            typeInfo.Name = type.Name;

            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach(PropertyInfo mInfo in properties)
                LoadMember(mInfo, typeInfo);

            // Only static methods whose names start with "Get" become attached members. Other
            // static methods are still added, under their own name and with every flag false.
            MethodInfo[] methods = type.GetMethods(BindingFlags.Static | BindingFlags.Public);

            foreach(MethodInfo mInfo in methods)
                LoadMember(mInfo, typeInfo);

            EventInfo[] events = type.GetEvents(BindingFlags.Public | BindingFlags.Instance);

            foreach(EventInfo mInfo in events)
                LoadMember(mInfo, typeInfo);

            if(!typeInfos.ContainsKey(type.Name))
                typeInfos.Add(type.Name, typeInfo);
            else
                typeInfos[type.Name] = typeInfo;
        }

        public static void LoadTypesFromXml(IDictionary<string, XAMLRepository.TypeInfo> types,
            string path, bool keepExisting)
        {
            // The clear happens before the existence check, so a missing file with keepExisting
            // false leaves the dictionary empty.
            if(!keepExisting)
                types.Clear();

            if(!File.Exists(path)) return;

            using(FileStream stream = File.OpenRead(path)) {
                if(stream == null) return;

                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                // The XPath is relative to the document node, so the root element must be named
                // Types.
                XmlNodeList nlTypes = doc.SelectNodes("Types/Type");

                foreach(XmlNode nodeType in nlTypes)
                    LoadType(types, nodeType);
            }
        }

        public static void LoadTypesFromXmlString(IDictionary<string, XAMLRepository.TypeInfo> types,
            string xml, bool keepExisting)
        {
            if(!keepExisting)
                types.Clear();

            XmlDocument doc = new XmlDocument();
            // Malformed XML makes LoadXml throw, after the optional clear has already run.
            doc.LoadXml(xml);
            
            XmlNodeList nlTypes = doc.SelectNodes("Types/Type");

            foreach(XmlNode nodeType in nlTypes)
                LoadType(types, nodeType);
        }

        public static void LoadTypesFromXml(IDictionary<string, XAMLRepository.TypeInfo> types,
            IDictionary<string, XAMLRepository.TypeInfo> resources,
            IDictionary<string, XAMLRepository.NameSpaceInfo> namespaces)
        {
            const string ConstResources = "Resources";
            const string ConstNamespaces = "Namespaces";

            // Types are always cleared here, but resources and namespaces are not, so their
            // existing entries win over entries with the same name in the resource.
            types.Clear();

            using(Stream stream = Assembly.GetAssembly(typeof(XAMLRepository)).GetManifestResourceStream(
                "Veldevik.Syntax.Parsers.XAML.types.xml")) {
                
                // If the manifest resource is missing, the method returns with types already
                // emptied.
                if(stream == null) return;

                XmlDocument doc = new XmlDocument();
                doc.Load(stream);

                XmlNodeList nlTypes = doc.SelectNodes("Types/Type");

                foreach(XmlNode nodeType in nlTypes)
                    LoadType(types, nodeType);

                // Every resource entry gets ParentName "Resources".
                XmlNodeList nlResources = doc.SelectNodes(String.Format("Types/{0}/Type", ConstResources));

                foreach(XmlNode nodeResource in nlResources)
                    LoadResource(resources, nodeResource, ConstResources);

                XmlNodeList nlNamespaces = doc.SelectNodes(String.Format("Types/{0}/Namespace", ConstNamespaces));

                foreach(XmlNode nodeNamespace in nlNamespaces)
                    LoadNamespaces(namespaces, nodeNamespace);
            }
        }

        /// <summary>
        /// Returns false if no assembly resolves. Otherwise spaceInfo.Name is replaced by the
        /// assembly's simple name, and a name-only TypeInfo is appended for each type whose own
        /// visibility is Public or NestedPublic. GetTypes is not guarded here.
        /// </summary>
        public static bool LoadNameSpaceTypesFromAssembly(XAMLRepository.NameSpaceInfo spaceInfo, string fullName)
        {
            // Loads types from <assemblyname;assembly="XXX">
            Assembly myAssembly = ResolveAssembly(fullName);

            if(myAssembly == null) 
                return false;
            
            string assemblyName = myAssembly.GetName().Name;

            spaceInfo.Name = assemblyName;

            Type[] types = myAssembly.GetTypes();

            foreach(Type type in types) {

                TypeAttributes attrs = type.Attributes & System.Reflection.TypeAttributes.VisibilityMask;

                if(attrs == TypeAttributes.Public || attrs == TypeAttributes.NestedPublic) {
                    XAMLRepository.TypeInfo tInfo = new XAMLRepository.TypeInfo();
                    tInfo.Name = type.Name;

                    spaceInfo.Elements.Add(tInfo);
                }
            }

            return true;
        }

        private static Assembly ResolveAssembly(string fullName)
        {
            // With ";assembly", the remainder is stripped of spaces and of surrounding '"' and
            // '='. For example, "clr-namespace:App.Controls;assembly=App.Ui" gives "App.Ui". It is
            // matched by simple name against already loaded assemblies only, and SingleOrDefault
            // throws if two loaded assemblies share that name.
            int assemblyIndex = fullName.IndexOf(";assembly");

            if(assemblyIndex >= 0) {
                string assemblyName = fullName.Substring(assemblyIndex + ";assembly".Length);
                assemblyName = assemblyName.Replace(" ", string.Empty).Trim(new char[] { '"', '=' });

                if(!string.IsNullOrEmpty(assemblyName)) {
                    return AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(
                        x => x.GetName().Name == assemblyName);
                }
            } else {
                // Namespaces <clr-namespace:XXX assembly="Veldevik.Syntax.WPF, Version=6.0.2.0, Culture=neutral, PublicKeyToken=ab2d6c58c628b894">

                int clrNamespaceIndex = fullName.IndexOf("clr-namespace");

                if(clrNamespaceIndex >= 0) {
                    // The text after "clr-namespace" is stripped of spaces and of surrounding '"'
                    // and ':'. For example, "clr-namespace:App.Controls" gives "App.Controls".
                    string namespaceName = fullName.Substring(clrNamespaceIndex + "clr-namespace".Length);
                    namespaceName = namespaceName.Replace(" ", string.Empty).Trim(new char[] { '"', ':' });

                    foreach(Assembly myAssembly in AppDomain.CurrentDomain.GetAssemblies()) {

                        // This returns the first assembly that has any type in the namespace, so
                        // when several assemblies contribute types to the same namespace the
                        // choice depends on load order. An assembly whose types cannot all be
                        // loaded is skipped.
                        try {
                            if(myAssembly.GetTypes().FirstOrDefault(t => t.Namespace == namespaceName) != null)
                                return myAssembly;
                        } catch(ReflectionTypeLoadException) {
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Entries without a Name attribute are ignored. A fresh member list is built, so an
        /// existing entry is replaced rather than merged.
        /// </summary>
        private static void LoadType(IDictionary<string, XAMLRepository.TypeInfo> types, XmlNode node)
        {
            XmlAttribute nameAttr = node.Attributes["Name"];
            if(nameAttr == null) return;

            string nvalue = nameAttr.Value;

            XAMLRepository.TypeInfo typeInfo = new XAMLRepository.TypeInfo();
            typeInfo.Name = nvalue;

            XmlNodeList nlMembers = node.SelectNodes("Members/Member");

            foreach(XmlNode memberNode in nlMembers)
                LoadMember(memberNode, typeInfo);

            if(!types.ContainsKey(nvalue))
                types.Add(nvalue, typeInfo);
            else
                types[nvalue] = typeInfo;
        }

        private static void LoadResource(IDictionary<string, XAMLRepository.TypeInfo> resources, XmlNode node, string parentName)
        {
            XmlAttribute nameAttr = node.Attributes["Name"];
            if(nameAttr == null) return;

            string nvalue = nameAttr.Value;

            XAMLRepository.TypeInfo typeInfo = new XAMLRepository.TypeInfo();
            typeInfo.Name = nvalue;
            typeInfo.ParentName = parentName;

            XmlNodeList nlMembers = node.SelectNodes("Members/Member");

            foreach(XmlNode memberNode in nlMembers)
                LoadMember(memberNode, typeInfo);

            if(!resources.ContainsKey(nvalue))
                resources.Add(nvalue, typeInfo);
        }

        private static void LoadNamespaces(IDictionary<string, XAMLRepository.NameSpaceInfo> namespaces, XmlNode node)
        {
            // namespaces have different structure then types
            XmlAttribute nameAttr = node.Attributes["Name"];
            if(nameAttr == null) return;

            string nvalue = nameAttr.Value;

            XAMLRepository.NameSpaceInfo spaceInfo = new XAMLRepository.NameSpaceInfo();
            spaceInfo.Name = nvalue;

            // Elements entries become static params and StaticElements entries become static
            // members. Names are kept exactly as Split returns them, with no trimming, and other
            // child elements are ignored.
            foreach(XmlNode memberNode in node.ChildNodes) {
                switch(memberNode.Name) {
                    case "Elements":
                        foreach(string name in memberNode.InnerText.Split(new char[] { ',' })) {
                            XAMLRepository.TypeMemberInfo mInfo = new XAMLRepository.TypeMemberInfo();
                            mInfo.Name = name;
                            mInfo.IsStaticParam = true;

                            spaceInfo.Elements.Add(mInfo);
                        }

                        break;
                    case "StaticElements":
                        foreach(string name in memberNode.InnerText.Split(new char[] { ',' })) {
                            XAMLRepository.TypeMemberInfo mInfo = new XAMLRepository.TypeMemberInfo();
                            mInfo.Name = name;
                            mInfo.IsStatic = true;

                            spaceInfo.Elements.Add(mInfo);
                        }

                        break;

                }
            }
            if(!namespaces.ContainsKey(nvalue))
                namespaces.Add(nvalue, spaceInfo);
        }

        /// <summary>
        /// Child elements IsStatic, IsInstanceParam and IsStaticParam go through bool.Parse, which
        /// throws on anything but true or false. Values is kept as raw text, and other children are
        /// ignored.
        /// </summary>
        private static void LoadMember(XmlNode node, XAMLRepository.TypeInfo typeInfo)
        {
            XmlAttribute nameAttr = node.Attributes["Name"];
            if(nameAttr == null) return;

            XAMLRepository.TypeMemberInfo mInfo = new XAMLRepository.TypeMemberInfo();
            mInfo.Name = nameAttr.Value;
            foreach(XmlNode childNode in node.ChildNodes) {
                switch(childNode.Name) {
                    case "IsStatic":
                        mInfo.IsStatic = bool.Parse(childNode.InnerText);

                        break;
                    case "IsInstanceParam":
                        mInfo.IsInstanceParam = bool.Parse(childNode.InnerText);

                        break;
                    case "IsStaticParam":
                        mInfo.IsStaticParam = bool.Parse(childNode.InnerText);

                        break;
                    case "Values":
                        mInfo.Values = childNode.InnerText;

                        break;
                }
            }

            typeInfo.Members.Add(mInfo);
        }

        private static void LoadMember(MemberInfo memInfo, XAMLRepository.TypeInfo typeInfo)
        {
            XAMLRepository.TypeMemberInfo mInfo = new XAMLRepository.TypeMemberInfo();
            mInfo.Name = memInfo.Name;

            mInfo.IsStatic = false;
            mInfo.IsInstanceParam = false;
            mInfo.IsStaticParam = false;

            memInfo.GetType();

            // Properties become instance params. For an enum property type, Values holds the
            // comma-joined names, for example "Left,Top".
            if(memInfo is PropertyInfo) {
                mInfo.IsInstanceParam = true;
                Type t = ((PropertyInfo)memInfo).PropertyType;
                if(t.IsEnum) {
                    string s = String.Join(",", Enum.GetNames(t).ToList());
                    if(!string.IsNullOrEmpty(s))
                        mInfo.Values = s;
                }
            } else if(memInfo is MethodInfo) {
                MethodInfo oMethod = memInfo as MethodInfo;

                const string ConstGet = "Get";

                // A static method with the "Get" prefix becomes a static attached member named
                // without it: GetRow gives "Row".
                if(oMethod.Name.StartsWith(ConstGet)) {
                    mInfo.Name = oMethod.Name.Substring(ConstGet.Length);
                    mInfo.IsStatic = true;
                    mInfo.IsStaticParam = true;
                }
            } else if(memInfo is EventInfo) {
                // Events are offered like properties, as instance params.
                mInfo.IsInstanceParam = true;
            }

            typeInfo.Members.Add(mInfo);
        }
    }
}
