<%@ WebService Language="C#" Class="Bravevia.BraveviaService, Bravevia.Data" %>
