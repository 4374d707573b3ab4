<%@ Application Inherits="Nop.Web.MvcApplication" %>
