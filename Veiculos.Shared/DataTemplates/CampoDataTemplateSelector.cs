/*
 * Picks which Xamarin.Forms DataTemplate shows each Campo in a list. The pick depends on the
 * item's TipoCampo. The nine template properties are set from outside, normally in XAML, before
 * the list asks for templates. OnSelectTemplate maps each enum value to exactly one of them.
 */
using Veiculos.Shared.Models;
using Xamarin.Forms;

namespace Veiculos.Shared.DataTemplates
{
    public class CampoDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GrupoTemplate { get; set; }
        public DataTemplate SubGrupoN1Template { get; set; }
        public DataTemplate SubGrupoN2Template { get; set; }
        public DataTemplate CampoLinhaUnicaTemplate { get; set; }
        public DataTemplate CampoLinhaDuplaTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaComLembreteTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaSimVermelhoTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaValorNegativoVermelhoTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaPagaVencidaColorTemplate { get; set; }

        /// <summary>
        /// The item is cast straight to Campo, so any other item type throws InvalidCastException,
        /// and a null item throws NullReferenceException before the switch runs. A template
        /// property that was never assigned is returned as null for its case.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (((Campo)item).TipoCampo)
            {
                case TipoCampoEnum.Grupo:
                    return GrupoTemplate;

                case TipoCampoEnum.SubGrupoN1:
                    return SubGrupoN1Template;

                case TipoCampoEnum.SubGrupoN2:
                    return SubGrupoN2Template;

                case TipoCampoEnum.CampoLinhaUnica:
                    return CampoLinhaUnicaTemplate;

                case TipoCampoEnum.CampoLinhaDupla:
                    return CampoLinhaDuplaTemplate;

                case TipoCampoEnum.CampoLinhaUnicaComLembrete:
                    return CampoLinhaUnicaComLembreteTemplate;

                case TipoCampoEnum.CampoLinhaUnicaSimVermelho:
                    return CampoLinhaUnicaSimVermelhoTemplate;

                case TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho:
                    return CampoLinhaUnicaValorNegativoVermelhoTemplate;

                case TipoCampoEnum.CampoLinhaUnicaPagaVencidaColor:
                    return CampoLinhaUnicaPagaVencidaColorTemplate;
            }

            // Reached for any TipoCampo value not listed above, so the selector yields no template
            // for it.
            return null;
        }
    }
}
