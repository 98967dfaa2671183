/*
 * Turns provider definitions received as CustomProvider objects into GUI provider elements and
 * writes their images to disk. CopyImages saves each provider's image bytes as a file named after
 * the provider, and Convert builds ProviderElement entries whose Image names that same file, so
 * both should run over the same provider list. Each provider's fields are mapped by their mask to
 * text, sum, enum or phone input fields, or to hidden injected values, and the result pairs every
 * element with its group code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Core.CustomProviders.Model;
using GUIModel.Model;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;
using Helpers.Tracing;
using MaskType = Core.CustomProviders.Model.MaskType;

namespace Core.CustomProviders
{
	public static class CustomProvidersHelper
	{
		/// <summary>
		/// Resolved once from the current directory when the class is first used; {0} takes the
		/// provider name, which must be usable as a file name.
		/// </summary>
		private static readonly string Template = Environment.CurrentDirectory + "/content/images/providers/{0}.png";

		public static void CopyImages(List<CustomProvider> providers)
		{
			if (providers != null)
			{
				foreach (var provider in providers)
				{
					// A bad image or a failed save for one provider is only logged as a warning,
					// and the loop continues with the next provider.
					try
					{
						if (provider.Image != null)
						{
							using (var ms = new MemoryStream(provider.Image))
							{
								Image.FromStream(ms).Save(string.Format(Template, provider.Name));
							}
						}
					}
					catch (Exception err)
					{
						Logs.Trace("CustomProvidersHelper.CopyImages(...)", err, TraceCategoryEnum.Warnings);
					}
				}
			}
		}

		public static Dictionary<ProviderElement, string> Convert(List<CustomProvider> providers)
		{
			var groups = new Dictionary<ProviderElement, string>();

			if (providers != null)
			{
				foreach (var provider in providers)
				{
					var providerElement = new ProviderElement()
						                      {
							                      UIElement =
								                      new UIElementInfo()
									                      {
										                      Label = provider.Name,
										                      Image = string.Format("{0}.png", provider.Name)
									                      },
							                      Provider = new GUIModel.Model.ProviderModel.Provider()
								                                 {
									                                 ProviderId = provider.ProviderId,
									                                 Fields = new List<IField>()
								                                 }
						                      };

					// A provider whose Fileds is null is skipped entirely: it is not added to the
					// result, not even with an empty field list.
					if (provider.Fileds != null)
					{
						foreach (var field in provider.Fileds)
						{
							IField newField = null;
							switch (field.FieldMask)
							{
									case MaskType.String:
										newField = new TextField
											           {
												           FieldType = FieldTypeEnum.Regular,
												           RegularExpression = "^.{1,128}$",
												           Key = field.Key,
												           Name = field.Name,
												           Header = field.Name,
												           IsRequare = field.IsRequare
											           };
										break;
								case MaskType.Number:
										// A numeric field keyed "sum" becomes a SumField instead
										// of a digit-only text field of 1 to 20 digits.
										if (field.Key == "sum")
										{
											newField = new SumField();
										}
										else
										{
											newField = new TextField
													{
														FieldType = FieldTypeEnum.Regular,
														RegularExpression = "^\\d{1,20}$",
														Key = field.Key,
														Name = field.Name,
														Header = field.Name,
														IsRequare = field.IsRequare
													};
										}
										break;
									case MaskType.Enum:
										newField = new EnumField
											        {
												        Key = field.Key,
												        Name = field.Name,
														Header = field.Name,
												        IsRequare = field.IsRequare,
												        Values = field.Values
											        };
										break;
								case MaskType.Hidden:
										// Hidden fields produce no input field; their HiddenValue
										// goes into Provider.Injections, and for a repeated key
										// the first value is kept.
										if (providerElement.Provider.Injections == null)
										{
											providerElement.Provider.Injections = new Dictionary<string, string>();
										}
										if (!providerElement.Provider.Injections.ContainsKey(field.Key))
										{
											providerElement.Provider.Injections.Add(field.Key, field.HiddenValue);
										}
										break;
								case MaskType.Phone:
										newField = new TextField()
													{
														FieldType = FieldTypeEnum.MobilePhone,
														Key = field.Key,
														Name = field.Name,
														Header = field.Name,
														IsRequare = field.IsRequare
													};
										break;
							}

							if (newField != null)
							{
								providerElement.Provider.Fields.Add(newField);
							}
						}

						if (!groups.ContainsKey(providerElement))
						{
							groups.Add(providerElement, provider.GroupCode);
						}
					}
				}
			}

			return groups;
		}
	}
}
