/*
 * Maps one viewpoint property of an entity to a pair of value and DataType for export. System
 * properties come from the entity cast to ISystemProperties. The folder name comes from the
 * entity's folder, colors and image path from its node style when that is a TemplateNodeStyle, and
 * the audit log is returned as joined text. Cases with nothing set return null, which
 * PropertyHasExportableValue in SubmodelExporterBase reads as no value, and properties without a
 * case throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.Common
{
    public class ToolModelTranslatorTools
    {
        /// <summary>
        /// Retrieves the value of a provided property for an entity.
        /// </summary>
        /// <param name="entity">The entity whose property value is to be determined.</param>
        /// <param name="property">The <see cref="T:Syrerio.Genesys.Common.ViewpointEntityProperty" /> to examine.</param>
        public static System.Tuple<object, DataType> PropertyValue(
          IEntity entity,
          ViewpointEntityProperty property)
        {
            Tuple<object, DataType> tuple = null;
            // Both casts run for every property, so an entity that is not an INodeStyleOwner
            // throws InvalidCastException even for CreationDate; a style of another type only
            // makes nodeStyle null.
            TemplateNodeStyle nodeStyle = ((INodeStyleOwner) entity).NodeStyle as TemplateNodeStyle;
            switch (property)
            {
                // Creation and modification stamps are tagged TimeStamp, and the creator and
                // modifier names are tagged String.
                case ViewpointEntityProperty.CreationDate:
                    tuple = new Tuple<object, DataType>(((ISystemProperties) entity).CreationStamp, DataType.TimeStamp);
                    break;
                case ViewpointEntityProperty.CreatedBy:
                    tuple = new Tuple<object, DataType>(((ISystemProperties) entity).Creator, DataType.String);
                    break;
                case ViewpointEntityProperty.ModificationDate:
                    tuple = new Tuple<object, DataType>(((ISystemProperties) entity).ModificationStamp, DataType.TimeStamp);
                    break;
                case ViewpointEntityProperty.ModifiedBy:
                    tuple = new Tuple<object, DataType>(((ISystemProperties) entity).LastModifier, DataType.String);
                    break;
                case ViewpointEntityProperty.FolderName:
                    // An entity that is not in any folder has no folder name and yields null.
                    if (entity.GetFolder() != null)
                        tuple = new Tuple<object, DataType>(((ICommonProperties) entity.GetFolder()).Name, DataType.String);
                    break;
                case ViewpointEntityProperty.FillColor:
                    // Each color is exported as the string form of the nullable's value; a missing
                    // style or an unset color leaves the tuple null.
                    if (nodeStyle != null && nodeStyle.FillColor.HasValue)
                    {
                        tuple = new Tuple<object, DataType>(nodeStyle.FillColor.ToString(), DataType.String);
                        break;
                    }
                    break;
                case ViewpointEntityProperty.ImagePath:
                    // The null-conditional guards a missing style, and an empty path counts as
                    // unset just like null.
                    if (!string.IsNullOrEmpty(nodeStyle?.ImagePath))
                    {
                        tuple = new Tuple<object, DataType>(nodeStyle.ImagePath, DataType.String);
                        break;
                    }
                    break;
                case ViewpointEntityProperty.BorderColor:
                    if (nodeStyle != null && nodeStyle.BorderColor.HasValue)
                    {
                        tuple = new Tuple<object, DataType>(nodeStyle.BorderColor.ToString(), DataType.String);
                        break;
                    }
                    break;
                case ViewpointEntityProperty.TextColor:
                    if (nodeStyle != null && nodeStyle.TextColor.HasValue)
                    {
                        tuple = new Tuple<object, DataType>(nodeStyle.TextColor.ToString(), DataType.String);
                        break;
                    }
                    break;
                case ViewpointEntityProperty.AuditLog:
                    StringBuilder stringBuilder = new StringBuilder();
                    // Entries are ordered by Created, newest first, one per line; the result ends
                    // with a line break, and an entity with no entries yields an empty string, not
                    // null.
                    foreach (IAuditLog auditLog in ((IEnumerable<IAuditLog>) entity.AuditLog).OrderByDescending(log => log.Created))
                        stringBuilder.AppendLine(auditLog.LogEntryFull);
                    tuple = new Tuple<object, DataType>(stringBuilder.ToString(), DataType.String);
                    break;
                default:
                    // Properties with no case here, such as None or Fragment, throw with the
                    // property's name as the message.
                    throw new System.NotImplementedException(property.ToString());
            }
            return tuple;
        }
    }
}
