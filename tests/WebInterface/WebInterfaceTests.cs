using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.Text;
using DataTransferObjects;
using WebInterface;
using Xunit;

namespace Tests.WebInterface
{
	public class WebInterfaceTests
	{
		private static readonly Type[] DtoTypes = typeof(BaseDTO).Assembly.GetTypes()
			.Where(t => typeof(BaseDTO).IsAssignableFrom(t) && !t.IsAbstract).ToArray();

		private static readonly Type[] MapperTypes = typeof(BaseDTO).Assembly.GetTypes()
			.Where(t => typeof(ITypeDTOMapper).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic).ToArray();

		/// <summary>
		/// Образец значения для поля или параметра: числа, строки, даты, списки и вложенные объекты
		/// </summary>
		private static object Sample(Type type, int depth = 0)
		{
			if (type == typeof(string)) return "значение";
			if (type == typeof(bool)) return true;
			if (type == typeof(DateTime)) return new DateTime(2026, 12, 10, 12, 30, 0);
			if (type == typeof(decimal)) return 150.5m;
			if (type.IsEnum) return Enum.GetValues(type).GetValue(0);
			if (type.IsPrimitive) return Convert.ChangeType(7, type);
			if (Nullable.GetUnderlyingType(type) != null) return Sample(Nullable.GetUnderlyingType(type), depth);
			if (type.IsArray)
			{
				var array = Array.CreateInstance(type.GetElementType(), 1);
				array.SetValue(Sample(type.GetElementType(), depth + 1), 0);
				return array;
			}
			if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
			{
				var arguments = type.GetGenericArguments();
				if (arguments.Length == 2)
				{
					var dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(arguments));
					dictionary.Add(Sample(arguments[0], depth + 1), Sample(arguments[1], depth + 1));
					return type.IsAssignableFrom(dictionary.GetType()) ? dictionary : null;
				}
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(arguments));
				if (depth < 2)
					list.Add(Sample(arguments[0], depth + 1));
				return type.IsAssignableFrom(list.GetType()) ? list : null;
			}
			if (type.IsClass && type.GetConstructor(Type.EmptyTypes) != null && depth < 2)
			{
				var instance = Activator.CreateInstance(type);
				foreach (var property in type.GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0))
					property.SetValue(instance, Sample(property.PropertyType, depth + 1));
				return instance;
			}
			return null;
		}

		private static string Xml(BaseDTO dto)
		{
			using (var stream = new MemoryStream())
			{
				new DataContractSerializer(typeof(BaseDTO)).WriteObject(stream, dto);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static ITypeDTOMapper NewMapper(Type type)
		{
			var constructor = type.GetConstructors().First();
			return (ITypeDTOMapper)constructor.Invoke(constructor.GetParameters().Select(p => Sample(p.ParameterType)).ToArray());
		}

		[Fact]
		public void SignIsStableAndFollowsSignedMembers()
		{
			var check = new Request_OnlineCheck("2504", "8001234567");
			string sign = check.MakeSign("salt");

			Assert.Equal(sign, new Request_OnlineCheck("2504", "8001234567").MakeSign("salt"));
			Assert.NotEqual(sign, check.MakeSign("other salt"));
			check.AccountNumber = "8001234568";
			Assert.NotEqual(sign, check.MakeSign("salt"));
		}

		[Fact]
		public void EachMapperTakesOnlyItsOwnResponse()
		{
			var responses = DtoTypes.Where(t => t.Name.StartsWith("Response_")).Select(t => (BaseDTO)Sample(t)).ToArray();
			Assert.NotEmpty(MapperTypes);
			foreach (var type in MapperTypes)
			{
				int accepted = 0;
				foreach (var response in responses)
				{
					try
					{
						NewMapper(type).Process(response);
						accepted++;
					}
					catch (ArgumentException)
					{
					}
				}
				Assert.True(accepted == 1, type.Name + " accepted " + accepted);
			}
		}

		[Fact]
		public void EveryDtoSurvivesTheWcfMessage()
		{
			foreach (var type in DtoTypes)
			{
				var dto = (BaseDTO)Sample(type);
				Message message;
				BaseDTO restored;
				if (type.Name.StartsWith("Request_"))
				{
					message = MessageFactory<Request>.SetMessageFromObject(dto.RequestType, new Request(new RequestHeader(1234567, "kiosk", "sign", "salt", "soft"), dto), MessageVersion.Soap11);
					restored = MessageFactory<Request>.GetObjectFromMessage(dto.RequestType, message).SubRequest;
				}
				else
				{
					message = MessageFactory<Response>.SetMessageFromObject(dto.RequestType, new Response(new ResponseHeader(0, 100, 0, "salt", "sign"), dto), MessageVersion.Soap11);
					restored = MessageFactory<Response>.GetObjectFromMessage(dto.RequestType, message).SubResponse;
				}
				Assert.True(restored != null && restored.GetType() == type, type.Name);
				Assert.True(Xml(dto) == Xml(restored), type.Name);
			}
		}

		[Fact]
		public void SecuritySignaturesForKnownInputs()
		{
			Assert.Equal("9E6C0613B5C9BFF9CC26F935DEEFEE31", Security.GetSignForRequest("secret", "kiosk", "1234567", "abc123", "Integrator 4.7.9.44 RU"));
			Assert.Equal("24F9D7A60892629EACFA56705CEC5FC5", Security.GetSignForResponse("secret", "kiosk", "0", "1500.50", "0", "abc123"));
			Assert.Equal("245B2FAB1147633107F37ED18E91B339", Security.GetAuthDataSign("kiosk", "secret", "abc123"));
		}
	}
}
