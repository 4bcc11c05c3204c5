/*
 * Keeps app settings, the last result, the current vehicle and a favourites list as JSON strings
 * in Application.Current.Properties. The getters deserialize again on every read and return
 * defaults when a key is absent. Each setter saves right after writing.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Veiculos.Shared.Models;
using Xamarin.Forms;

namespace Veiculos.Shared.Helpers
{
    public static class Settings
    {
        private const string ShowDicaCaptchaKey = "ShowDicaCaptchaKey";
        private const string ResultadoKey = "ResultadoKey";
        private const string VeiculoKey = "VeiculoKey";
        private const string FavoritosKey = "FavoritosKey";
        private const string RemoverPropagandasAteKey = "RemoverPropagandasAteKey";

        /// <summary>
        /// Null members are left out of the JSON. A null object itself still serializes to "null".
        /// </summary>
        private static string Serialize(object obj) => JsonConvert.SerializeObject(obj, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

        public static bool ShowDicaCaptcha
        {
            get
            {
                // With no stored value, the tip counts as enabled.
                if (!Application.Current.Properties.ContainsKey(ShowDicaCaptchaKey))
                    return true;

                // Serialize(true) stores "true", which bool.Parse reads back.
                return bool.Parse(Application.Current.Properties[ShowDicaCaptchaKey].ToString());
            }
            set
            {
                Application.Current.Properties[ShowDicaCaptchaKey] = Serialize(value);
                // The save task is not awaited, so the setter returns before the save finishes.
                Application.Current.SavePropertiesAsync();
            }
        }

        public static List<Campo> Resultado
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey(ResultadoKey))
                    return null;

                // A stored null (from setting null) deserializes back to null.
                return JsonConvert.DeserializeObject<List<Campo>>(Application.Current.Properties[ResultadoKey].ToString());
            }
            set
            {
                Application.Current.Properties[ResultadoKey] = Serialize(value);
                Application.Current.SavePropertiesAsync();
            }
        }
        public static Veiculo Veiculo
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey(VeiculoKey))
                    return null;

                return JsonConvert.DeserializeObject<Veiculo>(Application.Current.Properties[VeiculoKey].ToString());
            }
            set
            {
                Application.Current.Properties[VeiculoKey] = Serialize(value);
                Application.Current.SavePropertiesAsync();
            }
        }

        /// <summary>
        /// Each read builds a new list from the stored JSON. Changing the returned list does not
        /// change the store unless it is written back, as AddFavorito and DeleteFavorito do.
        /// </summary>
        public static List<Veiculo> Favoritos
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey(FavoritosKey))
                    return new List<Veiculo>();

                return JsonConvert.DeserializeObject<List<Veiculo>>(Application.Current.Properties[FavoritosKey].ToString());
            }
        }

        public static void AddFavorito(Veiculo veiculo)
        {
            var veiculos = Favoritos;

            // DeleteFavorito removes one match per call, so the loop re-reads until no entry with
            // this Placa remains. The new vehicle then replaces every older copy. A null veiculo
            // throws here.
            while (veiculos.Where(x => x != null).Any(x => x.Placa == veiculo.Placa))
            {
                DeleteFavorito(veiculo.Placa);
                veiculos = Favoritos;
            }

            veiculos.Add(veiculo);

            // Uses the same null-ignoring settings as Serialize, so stored favourites match the
            // other keys' format.
            Application.Current.Properties[FavoritosKey] = JsonConvert.SerializeObject(veiculos, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            Application.Current.SavePropertiesAsync();
        }

        public static void DeleteFavorito(string placa)
        {
            var veiculos = Favoritos;
            // Null entries in the stored list are skipped when matching by Placa.
            Veiculo veiculo = veiculos.Where(x => x != null).FirstOrDefault(x => x.Placa == placa);

            // When no plate matches, nothing is written or saved.
            if (veiculo != null)
            {
                veiculos.Remove(veiculo);

                Application.Current.Properties[FavoritosKey] = JsonConvert.SerializeObject(veiculos, new JsonSerializerSettings{NullValueHandling = NullValueHandling.Ignore});
                Application.Current.SavePropertiesAsync();
            }
        }

        public static Veiculo GetFavorito(string placa) => Favoritos.Where(x => x != null).FirstOrDefault(x => x.Placa == placa);

        public static bool IsFavorito(string placa) => Favoritos.Where(x => x != null).Any(x => x.Placa == placa);

        public static System.DateTime RemoverPropagandasAte
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey(RemoverPropagandasAteKey))
                    return System.DateTime.Now;

                // The value was stored as a quoted JSON date string, so it is read back with
                // DeserializeObject rather than DateTime.Parse.
                return JsonConvert.DeserializeObject<System.DateTime>(Application.Current.Properties[RemoverPropagandasAteKey].ToString());
            }
            set
            {
                Application.Current.Properties[RemoverPropagandasAteKey] = Serialize(value);
                Application.Current.SavePropertiesAsync();
            }
        }
    }
}
